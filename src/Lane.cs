/// <summary>
/// Holds one lane's car counts and its vehicle paths behind get and set pairs; the count setters
/// clamp negatives to zero, so -3 is stored as 0.
/// </summary>
public class Lane
{
    public int visibleCarCount, currentCarCount;
	public VehiclePath[] paths;
    
    public Lane()
    {
        currentCarCount = 0;
    }
    public void set_visibleCarCount(int n)
    {
        visibleCarCount = n>=0 ? n : 0;
    }
    public void set_currentCarCount(int n)
    {
        currentCarCount = n>=0 ? n : 0;
    }
    /// <summary>
    /// The array is stored by reference, not copied, so later changes to it are seen through
    /// get_paths.
    /// </summary>
    public void set_pathList(VehiclePath[] p)
    {
        paths = p;
    }
    public int get_visibleCarCount()
    {
        return visibleCarCount;
    }
    public int get_currentCarCount()
    {
        return currentCarCount;
    }
    public VehiclePath[] get_paths()
    {
        return paths;
    }
}
