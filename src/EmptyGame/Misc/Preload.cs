/*
 * Boot object that survives scene loads, initializes GameAnalytics, and loads the Game scene only
 * when a single scene is open. Execution order 50 runs its Awake after default-order scripts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

namespace EmptyGame.Misc
{
    [DefaultExecutionOrder(50)]
    public class Preload : SingletonMB<Preload>
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            LaunchGame();
        }

        private void LaunchGame()
        {
            GameAnalytics.Initialize();

            if (SceneManager.sceneCount == 1)
            {
                SceneManager.LoadScene("Game");    
            }
            else
            {
                Debug.Log("Don't load Game");
            }
        }
    }
}
