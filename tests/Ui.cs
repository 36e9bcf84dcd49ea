using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Reaches the forms' private handlers and fields the way their designer code wires them,
	/// pumps the message loop, and answers modal dialogs from a timer.
	/// </summary>
	public static class Ui
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		public static object Call(object o, string name, params object[] args)
		{
			try
			{
				return o.GetType().GetMethod(name, All).Invoke(o, args);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		public static T Get<T>(object o, string name)
		{
			Type t = o.GetType();
			while (t.GetField(name, All) == null)
				t = t.BaseType;
			return (T)t.GetField(name, All).GetValue(o);
		}

		public static void Set(object o, string name, object value)
		{
			Type t = o.GetType();
			while (t.GetField(name, All) == null)
				t = t.BaseType;
			t.GetField(name, All).SetValue(o, value);
		}

		public static void PumpUntil(Func<bool> done, int seconds = 30)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!done())
			{
				Assert.True(DateTime.Now < end, "timed out");
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		public static void Pump(int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			PumpUntil(() => DateTime.Now > end);
		}

		/// <summary>Text of a message box, or the title of any other form.</summary>
		public static string Text(Form f)
		{
			FieldInfo text = f.GetType().GetField("msgbox_text", All);
			return text != null ? (string)text.GetValue(f) : f.Text;
		}

		/// <summary>Clicks the button of a message box or dialog that shows this text.</summary>
		public static void Click(Form f, string button)
		{
			((Button)Find(f, c => c is Button && c.Text == button)).PerformClick();
		}

		/// <summary>Answers a file dialog: types the path as the file name and clicks Open or Save.</summary>
		public static Action<Form> Pick(string path, string button = "Open")
		{
			return f =>
			{
				Find(f, c => c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown).Text = path;
				Click(f, button);
			};
		}

		public static Control Find(Control parent, Func<Control, bool> match)
		{
			foreach (Control c in parent.Controls)
			{
				Control found = match(c) ? c : Find(c, match);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Hands each modal form that opens to the next answer, in order, and keeps the text of
		/// each; what opens once the answers run out is closed.
		/// </summary>
		public class Dialogs : IDisposable
		{
			public List<string> Seen = new List<string>();
			readonly Queue<Action<Form>> answers;
			readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			Form last;

			public Dialogs(params Action<Form>[] answers)
			{
				this.answers = new Queue<Action<Form>>(answers);
				timer.Interval = 100;
				timer.Tick += delegate
				{
					Form top = null;
					foreach (Form f in Application.OpenForms)
						if (f.Modal && f.Visible)
							top = f;
					if (top == null || top == last)
						return;
					// A dialog shown again (the same form) counts as new once it has been hidden.
					last = top;
					top.VisibleChanged += delegate { if (last != null && !last.Visible) last = null; };
					Seen.Add(Text(top));
					if (this.answers.Count > 0)
						this.answers.Dequeue()(top);
					else
						top.Close();
				};
				timer.Start();
			}

			public void Dispose()
			{
				timer.Dispose();
			}
		}
	}
}
