/*
 * Shows the platform's large activity indicator while this cover scene exists: Start launches a
 * coroutine that starts the spinner, and OnDestroy stops it when the scene goes away.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// シーンを管理するクラス
/// </summary>
namespace LanveBex.Game
{

    /// <summary>
    /// シーンを管理するクラス
    /// </summary>
    public class CoverSceneController : MonoBehaviour
    {	
	
        void Start()
        {
            StartCoroutine(loading());
        }
		
        private IEnumerator loading() {
            Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
            Handheld.StartActivityIndicator();
            yield return new WaitForSeconds(0.0f);
        }

        void Update()
        {

        }
		
        void OnDestroy()
        {
            Handheld.StopActivityIndicator();
        }
    }
}
