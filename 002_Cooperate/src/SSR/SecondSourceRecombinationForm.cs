/*
 * Form that hosts one SsControl through MockSet. The parameterless constructor passes null, so the
 * control keeps the new SsData its core creates.
 */
using System.Windows.Forms;

using DalnoBex;
using Draw = DalnoBex.DrawTemp;
using BankLoad = ImageConvert.BankLoad.BankLoader;
using ImageCD;
using ImageConvert;
using IceDatas;

using static System.Windows.Forms.MouseButtons;


namespace Cooperate.SSR {
	public class SecondSourceRecombinationForm : MockForm {
		public SecondSourceRecombinationForm() : this(null) { }
		public SecondSourceRecombinationForm(SsData DD) {
			var us = new SsControl(DD,this);
			MockSet(us);
		}
	}

}
