using System;

/// <summary>
/// A campaign of races. Its name keys its save.
/// </summary>
[Serializable]
public class RaceCampaign
{
    public string m_name;
}
