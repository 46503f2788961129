using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// Runs the editor's forms on a UI thread as the program does, and answers the dialogs they open.
/// </summary>
static class Ui
{
	/// <summary>What each dialog said: "caption|text" for a MessageBox, else the form's type name.</summary>
	public static readonly List<string> Seen = new List<string>();
	/// <summary>How the next dialogs are answered, in order; with none left a dialog gets OK.</summary>
	public static readonly Queue<Action<Form>> Answers = new Queue<Action<Form>>();
	public static string Dir = AppDomain.CurrentDomain.BaseDirectory;

	static Ui()
	{
		string standin = Path.Combine(Dir, "standin");
		if (Directory.Exists(standin)) Directory.Delete(standin, true);
		Environment.SetEnvironmentVariable("SSTP_STANDIN_DIR", standin);
	}

	static Form waiting;
	static int waited;

	/// <summary>
	/// Answers the topmost dialog once it has been shown for a few ticks, as a user would, and
	/// again each second while it stays.
	/// </summary>
	static void AnswerDialogs()
	{
		Form top = null;
		foreach (Form f in Application.OpenForms)
			if (f.Modal && f.Visible) top = f;
		if (top != waiting) { waiting = top; waited = 0; }
		if (top == null) return;
		if (++waited % 20 != 4) return;
		FieldInfo text = top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
		Seen.Add(text != null ? top.Text + "|" + text.GetValue(top) : top.GetType().Name);
		if (Answers.Count > 0) Answers.Dequeue()(top);
		else top.DialogResult = DialogResult.OK;
	}

	/// <summary>Answers the next dialog with r.</summary>
	public static void Answer(DialogResult r)
	{
		Answers.Enqueue(f => f.DialogResult = r);
	}

	/// <summary>
	/// Runs a on a new UI thread (STA, its own message queue, as the program's) and waits for it.
	/// </summary>
	public static void Run(Action a)
	{
		Exception err = null;
		Thread t = new Thread(() =>
		{
			System.Windows.Forms.Timer answerer = new System.Windows.Forms.Timer();
			answerer.Interval = 50;
			answerer.Tick += delegate { AnswerDialogs(); };
			answerer.Start();
			try { a(); }
			catch (Exception e) { err = e; }
			finally { answerer.Dispose(); Answers.Clear(); }
		});
		t.SetApartmentState(ApartmentState.STA);
		t.Start();
		t.Join();
		if (err != null) throw new Exception("on the UI thread", err);
	}

	/// <summary>
	/// Writes sars2option.xml (StartTests.WriteOption) and, when given, a ghost's option file beside
	/// the exe; starts the editor, runs a on it, closes it and the forms it left open.
	/// </summary>
	public static void Editor(SARS2.CommonOption o, Action<SARS2.FrmMain> a, string ghostFile = null, SARS2.GhostOption g = default(SARS2.GhostOption))
	{
		StartTests.WriteOption(o);
		if (ghostFile != null) YCommon.ConfigManager.SaveConfig(Path.Combine(Dir, ghostFile), YCommon.ConfigFormat.XML, g);
		Seen.Clear();
		Run(() =>
		{
			SARS2.FrmMain f = new SARS2.FrmMain();
			f.Show();
			Pump();
			try { a(f); }
			finally
			{
				f.Close();
				// FrmMain has no Dispose of its own: its timers would go on after Close
				Get<System.ComponentModel.IContainer>(f, "components").Dispose();
				foreach (Form o2 in new List<Form>(Application.OpenForms.Cast())) o2.Dispose();
				Pump();
			}
		});
	}

	static IEnumerable<Form> Cast(this FormCollection c)
	{
		foreach (Form f in c) yield return f;
	}

	/// <summary>Lets the forms handle what is queued for them.</summary>
	public static void Pump(int times = 5)
	{
		for (int i = 0; i < times; i++) { Application.DoEvents(); Thread.Sleep(10); }
	}

	public static T Get<T>(object o, string field)
	{
		return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
	}

	public static void Set(object o, string field, object value)
	{
		o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(o, value);
	}

	public static object Call(object o, string method, params object[] args)
	{
		try
		{
			return o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Invoke(o, args);
		}
		catch (TargetInvocationException e)
		{
			throw e.InnerException;
		}
	}
}
