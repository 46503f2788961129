/*
 * Holds one script's text with its wait, newline, plain, surface and scope settings as public
 * fields.
 */
namespace SARS2 {
	public class ScriptSet {
		public int wait = 0;
		public double newline = 0.0;
		public bool isplain = false;
		public int surfaceno = -9999;
		public int scopeno = -9999;
		public string script = "";
		public bool dirtyflag = true;

		public ScriptSet() {
		}
	}
}
