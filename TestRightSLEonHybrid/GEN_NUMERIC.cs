/*
 * Numeric field specification, length 12 with 2 decimals, shown with thousands separators.
 */
using XSharp;
using VO;

public class GEN_NUMERIC : FieldSpec
{
	public GEN_NUMERIC() : base(new HyperLabel(DialogSymbols._gen_numeric, "Gen Numeric"), "N", 12, 2)
	{
		this.Picture = "999,999,999.99";
	}
}
