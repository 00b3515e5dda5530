/*
 * Four field specifications, each giving a HyperLabel, a type ("N" numeric, "C" character), a
 * length, a decimal count and a display picture.
 */
using XSharp;
using VO;
public class GEN_NUMERIC : FieldSpec
{
	public GEN_NUMERIC() : base(new HyperLabel(WindowSymbols._gen_numeric, "Gen Numeric"), "N", 12, 2)
	{
		this.Picture = "999,999,999.99";
	}
}
public class CURRENCY_FS : FieldSpec
{
	public CURRENCY_FS() : base(new HyperLabel(WindowSymbols._currency_fs, "Currency"), "N", 12, 2)
	{
		this.Picture = "$ 999,999.99";
	}
}
public class GEN_PHONE : FieldSpec
{
	public GEN_PHONE() : base(new HyperLabel(WindowSymbols._gen_phone, "Phone"), "C", 10, 0)
	{
		this.Picture = "@R (999) 999-9999";
	}
}
public class GEN_ZIP : FieldSpec
{
	public GEN_ZIP() : base(new HyperLabel(WindowSymbols._gen_zip, "Zip"), "C", 9, 0)
	{
		this.Picture = "@R 99999-9999";
	}
}
