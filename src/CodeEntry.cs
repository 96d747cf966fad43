// One network row: mobile country and network code, then circle and operator.
sealed class CodeEntry
{
	public readonly int cpt;
	public readonly int cpu;
	public readonly int cpv;
	public readonly int cpw;

	public CodeEntry(int a, int b, int c, int d)
	{
		cpt = a;
		cpu = b;
		cpv = c;
		cpw = d;
	}
}
