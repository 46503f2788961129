// SKELETON: replaced by the real forms
using System;
using System.Windows.Forms;
namespace SARS2 {
	public class FrmTextBox : Form {
		public Label lblDescript;
		public TextBox txtMain;
		public FrmTextBox() { throw new NotImplementedException(); }
	}
	public class FrmTimer : Form {
		public FrmMain mainfrm;
		public TimeSpan alarmtime;
		public bool isAlarm;
		public NumericUpDown numMinutes, numSeconds;
		public void btnGO_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
	}
	public class FrmReplace : Form {
		public TextBox txtBefore, txtAfter;
		public CheckBox chkNotIgnoreCase, chkRegexp;
		public Button btnReplaceThis;
		public bool isReplaceAll;
		public FrmReplace() { throw new NotImplementedException(); }
	}
	public class FrmManager : Form {
		public FrmMain parent;
		public FrmManager() { throw new NotImplementedException(); }
	}
}
