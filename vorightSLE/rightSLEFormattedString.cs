/*
 * A formatted-string editor that overrides two base members. EmptyValue builds the blank display
 * text from the template, first rewriting a "$" picture around the owner's currency symbol.
 * DeleteSelection removes a range while keeping a numeric field's decimal separator, and it
 * deletes from the right when At3 finds the separator from offset iEnd.
 */
using XSharp;
using vorightSLE;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;

public class rightSLEFormattedString : VO.__FormattedString
{
	public rightSLEFormattedString(__Usual oOwner, __Usual cPicture, __Usual cType, __Usual nOverWrite, __Usual cDefTempl, __Usual nScrMode) : base(oOwner, cPicture, cType, nOverWrite, cDefTempl, nScrMode)
	{
	}

	public override string EmptyValue
	{
		get
		{
			string result = "";
			string currentChar = "";
			string currencySymbol = "";
			string picture = "";
			int position;
			int currencyPosition;

			if (Instr("$", sPicture))
			{
				int pictureLength = sPicture != null ? sPicture.Length : 0;
				// For example, with "$ 999.99", length 8 minus RAt 1 keeps the last 7 characters,
				// which are trimmed to "999.99".
				picture = LTrim(Right(sPicture, checked((uint)pictureLength - RAt("$", sPicture))));
				currencySymbol = (string)__InternalSend(new __Usual((object)oEditOwner), "CurrencySymbol", new __Usual[0]);
				if (!Empty(currencySymbol))
				{
					currencyPosition = (int)IVarGet((object)oEditOwner, "CurrencyPosition");
					// Values 0 and unknown put the symbol first and 1 puts it last, while 2 and 3
					// do the same with a space. For example, 3 with "kr" gives "@R 999.99 kr".
					switch (currencyPosition)
					{
						case 0:
							picture = "@R " + currencySymbol + picture;
							break;
						case 2:
							picture = "@R " + currencySymbol + " " + picture;
							break;
						case 1:
							picture = "@R " + picture + currencySymbol;
							break;
						case 3:
							picture = "@R " + picture + " " + currencySymbol;
							break;
						default:
							picture = "@R " + currencySymbol + picture;
							break;
					}
					this.Picture = picture;
					if (!Empty(((VO.Control)oEditOwner).FieldSpec))
					{
						IVarPut(__Usual.ToObject(((VO.Control)oEditOwner).FieldSpec), "picture", picture);
					}
				}
			}

			for (position = 1; position <= iTemplLen; position = checked(position + 1))
			{
				currentChar = CharPos(sTemplate, checked((uint)position));
				// For example, the numeric template "999.99" with a comma in wDecSep gives three
				// blanks, a comma and two blanks. Other literal characters are copied as they are.
				if (EditTemplate.IsEditTemplChar(currentChar))
				{
					if (result == "")
					{
						result = Space(1);
					}
					else
					{
						result = result + " ";
					}
				}
				else if (currentChar == "." && cType == "N")
				{
					result = result + Chr(wDecSep);
				}
				else if (currentChar == "," && cType == "N")
				{
					result = result + Chr(wThousSep);
				}
				else
				{
					result = result + currentChar;
				}
			}
			return result;
		}
	}

	public override void DeleteSelection(int iStart, int iEnd)
	{
		int decimalPos = 0;
		// iEnd comes in exclusive and is made inclusive, and an empty selection covers only
		// iStart.
		if (!(iEnd > iStart))
		{
			iEnd = iStart;
		}
		else
		{
			iEnd = checked(iEnd - 1);
		}
		iDelStart = iStart;
		iDelEnd = iEnd;

		bool isNumeric = cType == "N";
		bool splitAtDecimal = false;
		if (isNumeric)
		{
			decimalPos = (int)At2(Chr(wDecSep), sValue);
			splitAtDecimal = decimalPos > iStart && decimalPos < iEnd;
		}

		// A separator strictly inside the range splits the work into two calls around it, so the
		// separator survives. For example, with the separator at 4, the range 2..5 deletes 2..3
		// and then 5.
		if (splitAtDecimal)
		{
			DeleteSelection(iStart, decimalPos);
			DeleteSelection(checked(decimalPos + 1), checked(iEnd + 1));
		}
		else
		{
			bool rightAligned = isNumeric && At3(Chr(wDecSep), sValue, checked((uint)iEnd)) != 0;
			if (!rightAligned)
			{
				int pos = iStart;
				while (!(pos > iDelEnd))
				{
					// After a deletion pos stays put and iDelEnd shrinks instead, so the same
					// position is tested again.
					if (IsEditPos(pos))
					{
						DeleteChar(pos, rightAligned, false);
						iDelEnd = checked(iDelEnd - 1);
					}
					else
					{
						pos = checked(pos + 1);
					}
				}
			}
			else
			{
				if (isNumeric)
				{
					int minusPos = (int)At2("-", sValue);
					if (minusPos > 0)
					{
						PutChar(" ", minusPos);
					}
				}
				for (int pos = iEnd; !(pos < iStart); pos = checked(pos - 1))
				{
					if (IsEditPos(pos))
					{
						// In this branch every deletion happens at iEnd, once for each edit
						// position in the range, after any minus sign has been blanked.
						DeleteChar(iEnd, rightAligned, false);
						iDelStart = checked(iDelStart + 1);
					}
				}
			}
			UpdateEditOwner();
			if (rightAligned || wScrMode == 2)
			{
				oEditOwner.__CurPos = PrevEditPos(checked(iEnd + 1));
			}
		}
		iDelStart = iDelEnd = 0;
	}
}
