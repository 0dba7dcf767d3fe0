/// <summary>
/// Animation states; Null is value 0, so it is the default for unset fields.
/// </summary>
public enum AnimationStates {
    Null,
    Jump,
    Roll,
    Run,
    MoveSideLeft,
    MoveSideRight,
    Death,
}
