/*
 * Reports whether a picture-template character marks an edit position, by looking for it in a
 * fixed set of template letters.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Microsoft.Win32;
using XSharp;
using VO;
using TestRightSLEMini.Exe;
namespace TestRightSLEMini.Exe
{
	internal static class EditTemplateHelper
	{
		internal static bool IsEditTemplChar(string cTest)
		{
	       return XSharp.Core.Functions.At2(cTest, "ANX9!YL#") != 0u;
		}
	}
}
