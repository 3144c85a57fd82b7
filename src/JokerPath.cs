/// <summary>
/// Enum of five values numbered 0 to 4, with FORMFINAL last.
/// </summary>
public enum JokerPath
{
	FORM1,
	FORM2,
	FORM3,
	FORM4,
	FORMFINAL
}
