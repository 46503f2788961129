/*
 * Two settings records made only of public fields, with no logic: CommonOption holds
 * application-wide values and GhostOption holds values for one ghost, including three display
 * styles taken from the SVG enums. Because both are structs, each assignment copies every field,
 * but a string[] field still refers to the same array in both copies.
 */
using System;
using System.Drawing;

namespace SARS2
{
	/// <summary>
	/// 共通の設定（sars2option.xml）。値型なので ConfigDlg へはコピーが渡る。
	/// </summary>
	public struct CommonOption
	{
		/// <summary>
		/// In a CommonOption made with new, every string is null, every bool false and every number
		/// zero.
		/// </summary>
		public string GhostTXTPath;
		public string TeikeiMenuPath;
		public string TeikeiListPath;
		public string GhostOptDir;
		public string CheckMethod;
		public string SendMethod;
		public string FMOName;
		public string ClientTitle;
		public string DefaultSendTo;
		public string FontName;
		public string DefaultGhost;
		public string ReplaceBeforeText;
		public string ReplaceAfterText;
		public bool CheckCopyClipboard;
		public bool SendCopyClipboard;
		public bool ReplaceHUOnCheck;
		public bool DeleteYenEOnCheck;
		public bool WarningBeforeSend;
		public bool ClearSendToAtFINE;
		public bool SortGhostTXT;
		public bool NotShowToolHint;
		public bool InsertTrayAtMinimized;
		public bool ShowToolBar;
		public bool TraceLog;
		public bool WarningLog;
		public bool ErrorLog;
		public bool ReplaceNotIgnoreCase;
		public bool ReplaceRegExp;
		public int GhostMenuBreak;
		public int ScriptWidth;
		public int ShowMode;
		public Point MainWindowPosition;
		public Size MainWindowSize;
	}

	/// <summary>
	/// ゴースト別設定（&lt;svgname&gt;.xml、既定は default.xml）。値型なので GhostConfig へはコピーが渡る。
	/// </summary>
	public struct GhostOption
	{
		public int DefaultSurfaceH;
		public int DefaultSurfaceU;
		public int DefaultSurfaceP2;
		public int DefaultSurfaceP3;
		public int DefaultSurfaceP4;
		public int DefaultSurfaceP5;
		public int DefaultSurfaceP6;
		public int DefaultSurfaceP7;
		public int DefaultSurfaceP8;
		public int DefaultSurfaceP9;
		public int WaitOnChangeHU;
		public int WaitOnChangeSurface;
		public int WaitAtEx;
		public int WaitAtMaru;
		public int WaitAtTen;
		public int WaitChangeUnit;
		public int SendTime;
		public int Scope;
		public int AddButton;
		public double NewLineOnChangeSurface;
		public double NewLineOnSecondTalk;
		public double NewLineChangeUnit;
		public string Prefix;
		public string CtrlSpace;
		public string NewLineReplace;
		public string NotNormalizeSurfaces;
		public string SurfaceTablePath;
		public string TeikeiMenuPath;
		public bool DoubleSurface;
		public bool ChainSurface;
		public bool ParseSurface;
		public bool FirstIsU;
		public bool FitSelector;
		public bool EnterisNewLine;
		/// <summary>
		/// An array element changed through one copy of the struct changes in every copy; assigning
		/// a new array changes only that copy.
		/// </summary>
		public string[] PresetScript;
		public string[] CustomClearScript;
		public Point FaceWindowPosition;
		public Size FaceWindowSize;
		/// <summary>
		/// SequentialAnimeStyle's names DISABLE, INVOLVE and ACTIVE equal STOP, ONCURSOR and
		/// ALLSPRITE, so either set of names gives the same setting.
		/// </summary>
		public SVG.SPRITESTYLE SpriteNumberStyle;
		public SVG.FACESTYLE SurfaceNumberStyle;
		public SVG.SEQANIMESTYLE SequentialAnimeStyle;
	}
}
