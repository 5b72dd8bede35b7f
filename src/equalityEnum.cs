/// <summary>
/// Names a comparison's three outcomes, valued as its sign: -1, 0, 1.
/// </summary>
public enum equalityEnum {
    lessThan = -1, equal = 0, moreThan = 1
}
