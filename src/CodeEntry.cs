// One network row: mobile country and network code, then circle and operator.
sealed class CodeEntry
{
	public readonly int Mcc;
	public readonly int Mnc;
	public readonly int Circle;
	public readonly int Operator;

	public CodeEntry(int mcc, int mnc, int circle, int operatorNumber)
	{
		Mcc = mcc;
		Mnc = mnc;
		Circle = circle;
		Operator = operatorNumber;
	}
}
