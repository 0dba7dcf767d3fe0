/// <summary>
/// Four drag directions; Up is value 0, so it is the default.
/// </summary>
public enum DragDirectionEnum {
    Up,
    Down,
    Left,
    Right
}
