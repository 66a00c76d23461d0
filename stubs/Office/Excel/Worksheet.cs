// Stands in for Excel's worksheets and ranges as an add-in reaches them by late binding: cells holding a
// formula or a value and an interior colour, Offset, Address, and Find/FindNext over the sheet's cells.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Excel
{
	public class Worksheet
	{
		readonly Application application;
		// keyed by row, then column, so the keys run in the order Find searches (by rows)
		internal readonly SortedDictionary<long, Cell> cells = new SortedDictionary<long, Cell>();
		internal string findWhat;
		internal bool findInValues, findWhole;

		internal Worksheet(Application application, string name)
		{
			this.application = application;
			Name = name;
		}

		public string Name { get; private set; }

		/// <summary>All the cells of the sheet.</summary>
		public Range Cells
		{
			get { return new Range(this, 0, 0); }
		}

		/// <summary>The cell at an A1-style address.</summary>
		public Range Range(string address)
		{
			string letters = new string(address.Replace("$", "").TakeWhile(char.IsLetter).ToArray()).ToUpperInvariant();
			int column = letters.Aggregate(0, (c, l) => c * 26 + l - 'A' + 1);
			return new Range(this, int.Parse(address.Replace("$", "").Substring(letters.Length)), column);
		}

		/// <summary>The cells holding something, by rows (what the host shows).</summary>
		public IEnumerable<Range> CellsInUse()
		{
			return cells.Keys.ToList().Select(k => new Range(this, (int) (k >> 16), (int) (k & 0xFFFF)));
		}

		internal Application Application
		{
			get { return application; }
		}
	}

	internal class Cell
	{
		public string Formula;
		public object Value;
		public object Color;
	}

	public class Range
	{
		readonly Worksheet sheet;
		readonly int row, column;

		internal Range(Worksheet sheet, int row, int column)
		{
			this.sheet = sheet;
			this.row = row;
			this.column = column;
		}

		public Worksheet Worksheet
		{
			get { return sheet; }
		}

		public int Row
		{
			get { return row; }
		}

		public int Column
		{
			get { return column; }
		}

		long Key
		{
			get { return ((long) row << 16) | (uint) column; }
		}

		Cell GetCell(bool create)
		{
			Cell cell;
			if (!sheet.cells.TryGetValue(Key, out cell) && create)
				sheet.cells[Key] = cell = new Cell();
			return cell;
		}

		/// <summary>The absolute address, e.g. $B$3.</summary>
		public string Address
		{
			get
			{
				string letters = "";
				for (int c = column; c > 0; c = (c - 1) / 26)
					letters = (char) ('A' + (c - 1) % 26) + letters;
				return "$" + letters + "$" + row;
			}
		}

		/// <summary>The formula, or the constant's text; setting a text without '=' sets a constant.</summary>
		public string Formula
		{
			get
			{
				Cell cell = GetCell(false);
				return cell == null ? "" : cell.Formula ?? Convert.ToString(cell.Value, CultureInfo.InvariantCulture);
			}
			set
			{
				Cell cell = GetCell(true);
				bool isFormula = value != null && value.StartsWith("=");
				cell.Formula = isFormula ? value : null;
				cell.Value = isFormula ? null : value;
			}
		}

		public object Value
		{
			get
			{
				Cell cell = GetCell(false);
				return cell == null ? null : cell.Value;
			}
			set
			{
				Cell cell = GetCell(true);
				cell.Formula = null;
				cell.Value = value;
			}
		}

		public Interior Interior
		{
			get { return new Interior(GetCell(true)); }
		}

		/// <summary>The cell so many rows and columns away (Excel's Offset property).</summary>
		[IndexerName("Offset")]
		public Range this[int RowOffset, int ColumnOffset]
		{
			get { return new Range(sheet, row + RowOffset, column + ColumnOffset); }
		}

		/// <summary>Makes this cell the active one.</summary>
		public void Select()
		{
			sheet.Application.activeCell = this;
		}

		/// <summary>
		/// The first cell after After (the first cell when missing) whose formula (LookIn xlFormulas, -4123) or value
		/// (xlValues, -4163) holds What (LookAt xlPart, 2) or equals it (xlWhole, 1), by rows and wrapping round,
		/// case ignored; null when none does.
		/// </summary>
		public Range Find(object What, object After = null, object LookIn = null, object LookAt = null)
		{
			sheet.findWhat = Convert.ToString(What);
			sheet.findInValues = Equals(LookIn, -4163);
			sheet.findWhole = Equals(LookAt, 1);
			return FindNext(After);
		}

		/// <summary>Goes on with the last Find from the cell after After.</summary>
		public Range FindNext(object After = null)
		{
			Range after = After as Range;
			long afterKey = after == null ? (1L << 16) | 1 : after.Key;
			var matches = sheet.cells.Where(c => Matches(sheet.findInValues ? Convert.ToString(c.Value.Value, CultureInfo.InvariantCulture) : c.Value.Formula ?? Convert.ToString(c.Value.Value, CultureInfo.InvariantCulture)))
				.Select(c => c.Key).ToList();
			if (matches.Count == 0)
				return null;
			long key = matches.Where(k => k > afterKey).DefaultIfEmpty(matches[0]).First();
			return new Range(sheet, (int) (key >> 16), (int) (key & 0xFFFF));
		}

		bool Matches(string text)
		{
			if (text == null || sheet.findWhat == null)
				return false;
			return sheet.findWhole
				? string.Equals(text, sheet.findWhat, StringComparison.OrdinalIgnoreCase)
				: text.IndexOf(sheet.findWhat, StringComparison.OrdinalIgnoreCase) >= 0;
		}
	}

	public class Interior
	{
		readonly Cell cell;

		internal Interior(Cell cell)
		{
			this.cell = cell;
		}

		/// <summary>The fill colour, an RGB number (red in the low byte); null when none is set.</summary>
		public object Color
		{
			get { return cell.Color; }
			set { cell.Color = value; }
		}
	}
}
