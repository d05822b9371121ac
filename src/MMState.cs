/// <summary>
/// The figure's behaviour by elapsed time: from the start, after five, ten and fifteen minutes.
/// </summary>
public enum MMState
{
    zero,
    five,
    ten,
    fifteen
}
