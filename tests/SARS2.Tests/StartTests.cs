using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
	[Fact]
	public void FirstStartAsksAndGoesOn()
	{
		File.Delete(Path.Combine(Ui.Dir, "sars2option.xml"));
		Ui.Run(() =>
		{
			Ui.Seen.Clear();
			SARS2.FrmMain f = new SARS2.FrmMain();
			f.Show();
			Ui.Pump();
			Assert.Contains(Ui.Seen, s => s.Contains("sars2option.xmlが見つかりません"));
			Assert.True(f.Visible);
			f.Close();
			Ui.Pump();
		});
		Assert.True(File.Exists(Path.Combine(Ui.Dir, "sars2option.xml")));
	}
}
