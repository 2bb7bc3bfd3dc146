using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LORVEBEX.Tests
{
	// Reads a modal form of type T once it shows, from a timer in its own message loop, then closes it.
	static class Modal
	{
		public static Timer ReadAndClose<T>(List<string> aTexts) where T : Form
		{
			var lTimer = new Timer { Interval = 50 };
			lTimer.Tick += (s, e) =>
			{
				T lForm = Application.OpenForms.OfType<T>().FirstOrDefault();
				if (lForm == null)
					return;
				lTimer.Stop();
				aTexts.Add(lForm.Text);
				AddTexts(lForm, aTexts);
				lForm.Close();
			};
			lTimer.Start();
			return lTimer;
		}

		static void AddTexts(Control aControl, List<string> aTexts)
		{
			foreach (Control lControl in aControl.Controls)
			{
				aTexts.Add(lControl.Text + (lControl is Button && !lControl.Enabled ? " (disabled)" : ""));
				AddTexts(lControl, aTexts);
			}
		}
	}
}
