/*
 * Shows or hides the loading panel by toggling its game object.
 */
using UnityEngine;

public class LoadingPanelController : MonoBehaviour {

		public LoadingPanelController ()
		{
		}

		public void ShowLoading() {
				gameObject.SetActive (true);
		}

		public void CloseLoading() {
				gameObject.SetActive (false);
		}

}
