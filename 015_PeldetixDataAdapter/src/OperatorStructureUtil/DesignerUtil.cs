/*
 * Both checks read the full name of the assembly that defines int, upper-case it, and test whether
 * it ends with a fixed hex suffix.
 */
using System;
using System.Reflection;

namespace OperatorStructureUtil
{
	public class DesignerUtil
	{
	public static bool IsDesignTime()
	{
		System.Reflection.Assembly asm = typeof(int).Assembly;
		if(asm != null)
		{
			if (asm.FullName.ToUpper().EndsWith("B77A5C561934E089"))
			{
				return true;
			}
		}
		return false;
		}

		public static bool IsRunTime()
		{
			System.Reflection.Assembly asm = typeof(int).Assembly;
			if(asm != null)
			{
				if (asm.FullName.ToUpper().EndsWith("969DB8053D3322AC"))
				{
					return true;
				}
			}
			return false;

		}
	}
}
