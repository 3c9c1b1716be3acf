using UnityEngine;

/// <summary>
/// On the alert panel prefabs (Pnl_*), which are kept hidden until shown.
/// </summary>
public class AlertWinScript : MonoBehaviour {

	public void ShowAlertWindow(){
		gameObject.SetActive(true);
	}
}
