/*
 * Routes the ad SDK calls. A banner is shown at start. An interstitial reloads a scene when it
 * closes. A rewarded video's result is applied according to the game phase passed in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Voodoo.LevelViews;

public class AdsManager : SingletonMB<AdsManager>
{
    private FSMManager              m_FsmManager;
    private RankingManager          m_RankingManager;
    private Managers.GameManager    m_GameManager;

    private void Awake() 
    {
        m_FsmManager        = SingletonMB<FSMManager>.Instance;
        m_RankingManager    = SingletonMB<RankingManager>.Instance;
        m_GameManager       = SingletonMB<Managers.GameManager>.Instance;
    }

    private void Start() 
    {
        // Null means no callback is attached to the banner.
        VoodooSauce.ShowBanner(null);
    }

    public void ShowFS()
    {
        // The delegate runs after the interstitial ends and loads the scene at build index 1,
        // replacing the current one.
        VoodooSauce.ShowInterstitial(delegate { SceneManager.LoadScene(1); });
    }

    #region ---------- REWARD VIDEO ----------
    public void ShowRV(GamePhase _GamePhase)
    {
        // A reward is granted only when the callback reports a full watch. SUCCESS refreshes XP
        // with the phase, FAILURE loads extra match time, and any other phase gets nothing.
        VoodooSauce.ShowRewardedVideo(delegate (bool _Watched)
        {
            if (_Watched)
            {
                switch (_GamePhase)
                {
                    // Refresh XP
                    case GamePhase.SUCCESS:

                        RankingManager.Instance.RefreshXP(_GamePhase);

                        break;

                    // Refresh Time
                    case GamePhase.FAILURE:                        
                        Managers.GameManager.Instance.LoadExtraTime();
                        break;
                }
            }
            else
            {
                // Reactive la possibilité de claim plus tard
                SuccessView.Instance.ShowBonusButton();
            }
        });
    }
    #endregion //REWARD VIDEO
}
