using UnityEngine;

namespace Facebook
{
    /// <summary>
    /// Android falls through to CompiledFacebookLoader
    /// </summary>
    public class AndroidFacebookLoader : global::FB.CompiledFacebookLoader
    {
        protected override IFacebook fb
        {
            // The factory supplies the AndroidFacebook component as this platform's
            // implementation.
            get { return FBComponentFactory.GetComponent<AndroidFacebook>(); }
        }
    }

    /// <summary>
    /// Canvas uses RemoteFacebook.
    /// </summary>
    public class CanvasFacebookLoader : global::FB.RemoteFacebookLoader
    {
        protected override string className
        {
            // The class name the remote loader uses for Canvas.
            get { return "CanvasFacebook"; }
        }
    }
}
