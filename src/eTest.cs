/// <summary>
/// Int-backed members id and val1 to val3, valued zero to three; MAX is four.
/// </summary>
public enum eTest
{
  id,
  val1,
  val2,
  val3,
  MAX,
}
