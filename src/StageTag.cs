/// <summary>
/// A '#' line of a stage file: "#PATEND" closes a pattern, any other '#' line is a round line.
/// </summary>
public enum StageTag
{
    None = 0,
    Round,
    PatEnd,
}
