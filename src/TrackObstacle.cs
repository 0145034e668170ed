/// <summary>
/// An obstacle on the track. IndexedMonoBehaviour sorts these by position rather than by name.
/// </summary>
public class TrackObstacle : IndexedMonoBehaviour<TrackObstacle>
{
}
