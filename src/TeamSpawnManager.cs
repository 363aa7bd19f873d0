using UnityEngine;

public class TeamSpawnManager : SingletonMB<TeamSpawnManager> 
{  
    [SerializeField] GameObject m_TeamASpawners;
    [SerializeField] GameObject m_TeamBSpawners;
 
    Spawner[] m_TeamASpawns; // Contains all the spawns for team A
    Spawner[] m_TeamBSpawns; // Contains all the spawns for team B

    void Awake()
    {
        // Gathered once at start; spawners on inactive child objects are skipped.
        m_TeamASpawns = m_TeamASpawners.GetComponentsInChildren<Spawner>();
        m_TeamBSpawns = m_TeamBSpawners.GetComponentsInChildren<Spawner>();
    }

    /// <summary>
    /// Any team other than Team.A gets team B's spawns.
    /// </summary>
    public Spawner[] Spawns(Team _Team) => _Team == Team.A ? m_TeamASpawns : m_TeamBSpawns;
}
