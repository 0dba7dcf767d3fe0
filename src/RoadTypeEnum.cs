/// <summary>
/// Three road types named by the identifiers; the first is the default value.
/// </summary>
public enum RoadTypeEnum {
    草原,
    城市,
    森林
}
