/*
 * Declares a user control whose Set method accepts any object, plus four classes with no members.
 */
using System;
using System.Windows.Forms;

namespace Cooperate.SV
{
	class SaveControl:UserControl
	{
		internal void Set(Object obj)
		{
			
		}
	}
	class SvHeart
	{
		
	}
	class SvData
	{

	}
	class SvLocal
	{

	}
	class SvUnit
	{

	}
}
