using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SARS2;
using Xunit;

/// <summary>
/// ScriptParser's rules (SARS2/src/ScriptParser.cs): text into lines (reverseParse) and lines into
/// text (makeScript).
/// </summary>
public class ScriptParserTests
{
	/// <summary>The per-ghost defaults the editor writes on first start (setDefaultGOption).</summary>
	internal static GhostOption Defaults()
	{
		return new GhostOption
		{
			DefaultSurfaceH = 0, DefaultSurfaceU = 10, WaitOnChangeHU = 18, NewLineOnChangeSurface = 1,
			NewLineOnSecondTalk = 2, WaitAtEx = 9, WaitAtMaru = 9, WaitAtTen = 5, WaitChangeUnit = 9,
			NewLineChangeUnit = 1, WaitOnChangeSurface = 9, Prefix = "\\t", CtrlSpace = "…\\w5",
			NewLineReplace = "\\w9\\n", Scope = 2, AddButton = 2, DoubleSurface = true, ChainSurface = true,
			ParseSurface = true,
		};
	}

	/// <summary>Each line as "scope surface wait newline [P] text", joined by " | ".</summary>
	internal static string Describe(IEnumerable<ScriptSet> lines)
	{
		return string.Join(" | ", lines.Select(s => s.scopeno + " s" + s.surfaceno + " w" + s.wait + " n"
			+ s.newline.ToString(CultureInfo.InvariantCulture) + (s.isplain ? " P " : " ") + s.script));
	}

	static ScriptParser Parse(string script, GhostOption g)
	{
		ScriptParser p = new ScriptParser();
		p.gopt = g;
		Assert.True(p.reverseParse(script), script);
		return p;
	}

	[Fact]
	public void ReverseParseThenMakeScriptKeepsAScript()
	{
		// prefix, first surface, waits after marks and between lines, a half and two whole line
		// breaks, an escaped backslash before h (no speaker change)
		const string script = "\\t\\u\\s[10]\\h\\s[0]あ、\\w5い。\\w9\\w9\\u\\s[11]\\n[half]C:\\\\h\\w9\\w9\\h\\n\\nう\\e";
		ScriptParser p = Parse(script, Defaults());
		Assert.Equal("\\t", p.prefix);
		Assert.Equal(1, p.firstScope);
		Assert.Equal(10, p.firstSurface);
		Assert.Equal("0 s0 w0 n0 あ、い。 | 1 s11 w18 n0.5 C:\\\\h | 0 s0 w18 n2 う", Describe(p.ss));
		Assert.Equal(script, p.makeScript());
	}

	[Fact]
	public void SurfacesScopesAndWaitsAreNormalized()
	{
		// a repeated scope and surface are dropped, waits between lines are summed and split by
		// the unit (3+9 -> 9+3), a line without surface takes its speaker's last one
		ScriptParser p = Parse("\\h\\s[0]あ\\w3\\w9\\h\\s[0]い\\u\\s[10]う\\hえ\\e", Defaults());
		Assert.Equal("0 s0 w0 n0 あ | 0 s0 w12 n0 い | 1 s10 w0 n0 う | 0 s0 w0 n0 え", Describe(p.ss));
		Assert.Equal("\\h\\s[0]あ\\w9\\w3い\\u\\s[10]う\\hえ\\e", p.makeScript());

		// a surface inside the text: with ParseSurface a line of its own, else kept in the text;
		// either way the later \h line takes surface 5, and \u with none gets 10
		const string mid = "\\h\\s[0]あ\\s[5]い\\uう\\hえ\\e";
		const string normal = "\\h\\s[0]あ\\s[5]い\\u\\s[10]う\\hえ\\e";
		p = Parse(mid, Defaults());
		Assert.Equal("0 s0 w0 n0 あ | 0 s5 w0 n0 い | 1 s10 w0 n0 う | 0 s5 w0 n0 え", Describe(p.ss));
		Assert.Equal(normal, p.makeScript());
		GhostOption g = Defaults();
		g.ParseSurface = false;
		p = Parse(mid, g);
		Assert.Equal("0 s0 w0 n0 あ\\s[5]い | 1 s10 w0 n0 う | 0 s5 w0 n0 え", Describe(p.ss));
		Assert.Equal(normal, p.makeScript());

		// a scope past \p[9] typed in the text keeps every surface tag after it
		const string tenth = "\\h\\s[0]あ\\p[10]\\s[3]い\\s[3]う\\e";
		Assert.Equal(tenth, Parse(tenth, g).makeScript());
	}

	[Fact]
	public void HandPacedLinesArePlain()
	{
		// a mark followed by a character or by \n is paced by hand: plain, no waits added;
		// a mark followed by its wait is not: the wait is taken off and put back by makeScript
		ScriptParser p = Parse("\\h\\s[0]あ。い\\uう。\\nえ\\hお。\\w9か\\e", Defaults());
		Assert.Equal("0 s0 w0 n0 P あ。い | 1 s10 w0 n0 P う。\\nえ | 0 s0 w0 n0 お。か", Describe(p.ss));
		Assert.Equal("\\h\\s[0]あ。い\\u\\s[10]う。\\nえ\\hお。\\w9か\\e", p.makeScript());
	}

	[Fact]
	public void NotNormalizeSurfacesAreAlwaysWritten()
	{
		const string script = "\\h\\s[0]あ\\s[0]い\\u\\s[10]う\\s[10]え\\e";
		Assert.Equal("\\h\\s[0]あい\\u\\s[10]うえ\\e", Parse(script, Defaults()).makeScript());
		GhostOption g = Defaults();
		g.NotNormalizeSurfaces = "x,0";
		Assert.Equal("\\h\\s[0]あ\\s[0]い\\u\\s[10]うえ\\e", Parse(script, g).makeScript());
	}

	[Fact]
	public void DoubleSurfaceLiftsTheLeadingSurfaceOut()
	{
		// the \u line without a surface takes the leading one (11) before it is lifted out
		const string script = "\\u\\s[11]\\h\\s[0]あ\\uい\\e";
		ScriptParser p = Parse(script, Defaults());
		Assert.Equal(1, p.firstScope);
		Assert.Equal(11, p.firstSurface);
		Assert.Equal("0 s0 w0 n0 あ | 1 s11 w0 n0 い", Describe(p.ss));
		Assert.Equal(script, p.makeScript());

		GhostOption g = Defaults();
		g.DoubleSurface = false;
		p = Parse(script, g);
		Assert.Equal(-9999, p.firstSurface);
		Assert.Equal("1 s11 w0 n0  | 0 s0 w0 n0 あ | 1 s11 w0 n0 い", Describe(p.ss));
		Assert.Equal(script, p.makeScript());
	}

	[Fact]
	public void ScriptsThatCannotBeSplitAreRefused()
	{
		GhostOption g = Defaults();
		g.ParseSurface = false;
		foreach (string bad in new[] {
			"あいう\\e",                  // no speaker
			"\\h\\s[x]あ\\e",             // surface not a number
			"\\h\\s[0あ\\e",              // surface not closed
			"\\h\\s[0]あ\\u\\wxい\\e",     // wait not a digit
			"\\h\\s[0]あ\\s[1い\\hう\\e",  // an unclosed surface the next \h line would take
		})
		{
			ScriptParser p = new ScriptParser();
			p.gopt = g;
			Assert.False(p.reverseParse(bad), bad);
		}
	}
}
