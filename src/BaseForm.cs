/*
 * Base form that takes the shared dependencies and, when closed, shows the form stored in
 * formToShow.
 */
using System;
using System.Windows.Forms;

namespace Lorlevex
{
	public class BaseForm : Form
	{
		protected AppDependencies deps;
		/// <summary>
		/// Optional form to show again when this one closes, which lets windows hand control back
		/// along a chain.
		/// </summary>
		public Form formToShow;

		public BaseForm() {
			// Read during construction, so AppDependencies.instance must already be set before any
			// form is created.
			deps = AppDependencies.instance;
			this.FormClosed += new FormClosedEventHandler(EventFormClosed);
		}
		private void EventFormClosed(object sender, EventArgs e)
		{
			if (formToShow != null) {
				formToShow.Show();
			}
		}
	}
}
