/// <summary>
/// Inclusive code bounds that ValidateNickname compares each character against.
/// </summary>
class UnicodeCharactersRange
{
  public int startRange;
  public int endRange;

  public UnicodeCharactersRange(int startOfRange, int endOfRange)
  {
    startRange = startOfRange;
    endRange = endOfRange;
  }
}
