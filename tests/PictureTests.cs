/*
 * Covers template pictures, deleting a selection, clipboard keys, currency pictures that follow
 * the current culture, and mySLE, all on the same MainWindow fixture as the other parts of
 * MainWindowTests. Ctrl sends the control key down and up around a letter key so the field sees
 * Ctrl plus that letter, then pumps 60 ms before the asserts.
 */
extern alias Mini;
using System;
using System.Globalization;
using System.Windows.Forms;
using Xunit;
using XSharp;

// picture fields, cut and paste, the currency symbol and mySLE on MainWindow
public unsafe partial class MainWindowTests
{
	[Fact]
	public void PictureFields_FillTheTemplateAndDeleteASelection()
	{
		var phone = Field<rightSLE>("oDCslecPhone");
		Assert.Equal("(   )    -    ", Ui.Text(phone));
		Assert.Equal("     -    ", Ui.Text(Field<rightSLE>("oDCSingleLineEdit7")));
		Ui.Focus(phone);
		phone.Selection = new __Usual(new VO.Selection(0, 0));
		// The x matches no digit position and is skipped, so 555, 123 and 4567 fill the template.
		Ui.Type(phone, "555123x4567");
		Assert.Equal("(555) 123-4567", Ui.Text(phone));
		phone.Selection = new __Usual(new VO.Selection(6, 9));
		// 46 is Delete. Removing the selected 123 shifts the later digits left, which gives (555)
		// 456-7.
		Ui.Key(phone, 46);
		Assert.Equal("(555) 456-7   ", Ui.Text(phone));
		phone.Selection = new __Usual(new VO.Selection(3, 3));
		// Backspace at position 3 removes the third 5, which leaves the digits 554567.
		Ui.Type(phone, "\b");
		Assert.Equal("(554) 567-    ", Ui.Text(phone));
	}

	[Fact]
	public void NumericField_DeleteSelectionAcrossTheDecimalPoint()
	{
		var sle = Field<rightSLE>("oDCslentest2");
		sle.Value = 1234.56;
		Assert.Equal("      1,234.56", Ui.Text(sle));
		// Characters 9 to 12 are 34.5. The 1 and 2 before them stay integer digits and the 6 after
		// them stays a decimal, which gives 12.6.
		sle.Selection = new __Usual(new VO.Selection(9, 13));
		Ui.Key(sle, 46);
		Assert.Equal(12.6, (double)sle.Value);
	}

	private static void Ctrl(VO.EventContext c, char cKey)
	{
		Ui.Send(c, Ui.WM_KEYDOWN, 17);
		Ui.Send(c, Ui.WM_KEYDOWN, cKey);
		Ui.Send(c, Ui.WM_KEYUP, cKey);
		Ui.Send(c, Ui.WM_KEYUP, 17);
		Ui.Pump(60);
	}

	[Fact]
	public void CutCopyPaste_KeepOnlyValidCharacters()
	{
		var sle = Field<rightSLE>("oDCslentest2");
		sle.Value = 123.45;
		Ui.Focus(sle);
		Ctrl(sle, 'C');
		Assert.Equal("        123.45", Clipboard.GetText());
		Clipboard.SetText("9,8x7");
		// Focusing another field and coming back selects the whole text, so the paste replaces it,
		// and only the digits 987 of 9,8x7 are kept.
		Ui.Focus(Field<rightSLE>("oDCSingleLineEdit6"));
		Ui.Focus(sle);
		Ctrl(sle, 'V');
		Assert.Equal("        987.00", Ui.Text(sle));
		Ctrl(sle, 'Z');
		Assert.Equal("        987.00", Ui.Text(sle));
		// Positions 8 and 9 of "        987.00" are the 9 and the 8.
		sle.Selection = new __Usual(new VO.Selection(8, 10));
		Ctrl(sle, 'X');
		Assert.Equal("98", Clipboard.GetText());
		Assert.Equal(7.0, (double)sle.Value);
	}

	[Fact]
	public void CurrencyPicture_TakesTheSymbolFromTheLocale()
	{
		var cur = Field<rightSLE>("oDCSingleLineEdit6");
		var nf = CultureInfo.CurrentCulture.NumberFormat;
		Assert.StartsWith(nf.CurrencySymbol, Ui.Text(cur));
		// CurrencyPositivePattern tells where the symbol goes: 0 in front, 1 after, and 2 and 3
		// the same with a space between.
		Assert.Equal(nf.CurrencyPositivePattern, cur.CurrencyPosition);
		Ui.Focus(cur);
		Ui.Type(cur, "12");
		Assert.Equal(12.0, (double)cur.Value);
		Assert.Equal(nf.CurrencySymbol + "     12.00", Ui.Text(cur));
	}

	// a $ symbol is also a picture character: a digit position that shows $ where it is blank; a longer symbol is taken out whole
	[Fact]
	public void CurrencyPicture_WithADollarOrALongerSymbolKeepsItsDigits()
	{
		var oCulture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
		rightSLE CurrencyField(int nID, int nY)
		{
			var c = new rightSLE(oWin, nID, new VO.Point(10, nY), new VO.Dimension(160, 22));
			c.FieldSpec = new __Usual(new Mini::CURRENCY_FS());
			c.Value = 0;
			Ui.Focus(c);
			return c;
		}
		try
		{
			var cur = CurrencyField(201, 10);
			Ui.Type(cur, "1234");
			Assert.Equal("$  1,234.00", Ui.Text(cur));
			Assert.Equal(1234.0, (double)cur.Value);
			cur.TextValue = "";
			cur.Selection = new __Usual(new VO.Selection(0, -1));
			Ui.Type(cur, "999999");
			Assert.Equal("$999,999.00", Ui.Text(cur));
			CultureInfo.CurrentCulture = new CultureInfo("de-CH");
			var chf = CurrencyField(202, 40);
			Ui.Type(chf, "1234.5");
			Assert.Equal("CHF   1,234.50", Ui.Text(chf));
		}
		finally
		{
			// Puts back the culture the test found, so other tests keep the machine's formats.
			CultureInfo.CurrentCulture = oCulture;
		}
	}

	[Fact]
	public void MySLE_SetsItsValueThroughTheFormattedString()
	{
		var sle = new Mini::mySLE(oWin, 200, new VO.Point(10, 10), new VO.Dimension(150, 22));
		sle.Picture = "@R (999) 999-9999";
		sle.Value = "5551234567";
		Assert.Equal("(555) 123-4567", Ui.Text(sle));
		// Setting Value through the picture leaves Modified false.
		Assert.False((bool)sle.Modified);
		sle.FieldSpec = new __Usual(new Mini::GEN_ZIP());
		sle.Value = "123456789";
		Assert.Equal("12345-6789", Ui.Text(sle));
	}
}
