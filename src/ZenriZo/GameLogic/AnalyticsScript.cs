using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ZenriZo.GameLogic
{
    public class AnalyticsScript : MonoBehaviour
    {

        void Start()
        {
            // Log an event with no parameters.
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);

            FirebaseAnalytics.SetCurrentScreen(SceneManager.GetActiveScene().name, null);
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
