/// <summary>
/// Which rule the player broke; None until a rule sets it.
/// </summary>
public enum RulesBreakCondition
{
    None,
    LightsTurnedOn,
    GoneOutside
}
