/// <summary>
/// Left is -1, so Middle is 0 and the default, and Right is 1.
/// </summary>
public enum TrackPositions {
    Left = -1,
    Middle,
    Right
}
