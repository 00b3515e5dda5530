/*
 * Formatted-string class whose EmptyValue builds the blank display text for a template. When the
 * picture contains a dollar sign, it first rewrites the picture to carry the owner's currency
 * symbol. Template returns the stored template directly.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Microsoft.Win32;
using XSharp;
using VO;
using TestRightSLEMini.Exe;
public class rightSLEFormattedString : VO.__FormattedString
{
	public rightSLEFormattedString(__Usual oOwner, __Usual cPicture, __Usual cType, __Usual nOverWrite, __Usual cDefTempl, __Usual nScrMode) : base(oOwner, cPicture, cType, nOverWrite, cDefTempl, nScrMode)
	{
	}

	public override XSharp.__Usual Template
	{
		get
		{
			return sTemplate;
		}
	}
	public override String EmptyValue
	{
		get
		{
			string cEmpty = "";
			string cChar = "";
			string cSymbol = "";
			string cNew = "";
			int nPos;
			int nCurrencyPos;

			cEmpty = "";
			// Example: for the picture "@R $999.99", the length is 10 and the last $ is at 4, so
			// Right takes 6 characters and gives "999.99"; with symbol EUR at CurrencyPosition 3,
			// the picture becomes "@R 999.99 EUR".
			if (XSharp.Core.Functions.Instr("$", sPicture))
			{
				int nPictureLen = (object)sPicture != null ? sPicture.Length : 0;
				cNew = XSharp.Core.Functions.LTrim(XSharp.Core.Functions.Right(sPicture, checked((uint)nPictureLen - XSharp.Core.Functions.RAt("$", sPicture))));
				cSymbol = (string)XSharp.RT.Functions.__InternalSend(new __Usual((object)oEditOwner), "CurrencySymbol", new __Usual[0]);
				if (!XSharp.RT.Functions.Empty(cSymbol))
				{
					nCurrencyPos = (int)XSharp.RT.Functions.IVarGet((object)oEditOwner, "CurrencyPosition");
					// Positions 0 and 2 put the symbol first, 1 and 3 put it last, and 2 and 3 add
					// a space; any other value acts like 0.
					if (nCurrencyPos == 0)
					{
						cNew = "@R " + cSymbol + cNew;
					}
					else if (nCurrencyPos == 2)
					{
						cNew = "@R " + cSymbol + " " + cNew;
					}
					else if (nCurrencyPos == 1)
					{
						cNew = "@R " + cNew + cSymbol;
					}
					else if (nCurrencyPos == 3)
					{
						cNew = "@R " + cNew + " " + cSymbol;
					}
					else
					{
						cNew = "@R " + cSymbol + cNew;
					}
					// Reading EmptyValue changes Picture, and the owner's field spec picture too
					// when the owner has one.
					this.Picture = cNew;
					if (!XSharp.RT.Functions.Empty(((VO.Control)oEditOwner).FieldSpec))
					{
						XSharp.RT.Functions.IVarPut(__Usual.ToObject(((VO.Control)oEditOwner).FieldSpec), "picture", (__Usual)cNew);
					}
				}
			}

			// Each template character gives one output character: edit positions become spaces, a
			// numeric template's . and , become the decimal and thousands separator characters,
			// and any other literal is copied as is.
			for (nPos = 1; nPos <= iTemplLen; nPos = checked(nPos + 1))
			{
				cChar = XSharp.Core.Functions.CharPos(sTemplate, checked((uint)nPos));
				if (EditTemplateHelper.IsEditTemplChar(cChar))
				{
					if (cEmpty == "")
					{
						cEmpty = XSharp.Core.Functions.Space(1u);
					}
					else
					{
						cEmpty += " ";
					}
				}
				else if (cChar == "." && cType == "N")
				{
					cEmpty += XSharp.Core.Functions.Chr(wDecSep);
				}
				else if (cChar == "," && cType == "N")
				{
					cEmpty += XSharp.Core.Functions.Chr(wThousSep);
				}
				else
				{
					cEmpty += cChar;
				}
			}

			return cEmpty;
		}
	}
}
