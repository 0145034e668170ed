/// <summary>
/// The one state object that lives across level loads.
/// </summary>
public class PersistentState
{
    public static PersistentState Get()
    {
        if (s_instance == null)
        {
            s_instance = new PersistentState();
        }

        return s_instance;
    }

    public int numPlayersToSpawn = 1;
    public int numAIPlayersToSpawn = 0;
    public AIDifficulty aiDifficulty = AIDifficulty.Easy;
    public bool m_aiControlHumans = false;

    private static PersistentState s_instance = null;
}
