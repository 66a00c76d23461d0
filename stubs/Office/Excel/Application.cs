// Stands in for Excel (the COM server of ProgID Excel.Application) as an add-in reaches it by late binding:
// the application with its command bars, active workbook and cell, worksheets and add-in list, in memory.
// Members are declared on each class itself, as the add-in's binder looks for declared members only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Excel
{
	public class Application
	{
		// Excel keeps its add-in list outside any one instance (in the registry); here, for the process.
		static readonly AddIns addIns = new AddIns();

		readonly CommandBars commandBars = new CommandBars();
		readonly Workbook workbook;
		internal Range activeCell;

		public Application()
		{
			workbook = new Workbook(this, "Book1");
			activeCell = workbook.Worksheets[1].Range("A1");
		}

		public CommandBars CommandBars
		{
			get { return commandBars; }
		}

		public Workbook ActiveWorkbook
		{
			get { return workbook; }
		}

		public Worksheets Worksheets
		{
			get { return workbook.Worksheets; }
		}

		public Range ActiveCell
		{
			get { return activeCell; }
		}

		public AddIns AddIns
		{
			get { return addIns; }
		}

		public void Quit()
		{
		}
	}

	public class Workbook
	{
		readonly Worksheets worksheets;

		internal Workbook(Application application, string name)
		{
			Name = name;
			Path = "";
			worksheets = new Worksheets(application, "Sheet1", "Sheet2", "Sheet3");
		}

		public string Name { get; private set; }

		/// <summary>The folder the workbook was saved in; empty while it never was.</summary>
		public string Path { get; set; }

		public Worksheets Worksheets
		{
			get { return worksheets; }
		}
	}

	public class Worksheets
	{
		readonly List<Worksheet> sheets;

		internal Worksheets(Application application, params string[] names)
		{
			sheets = names.Select(n => new Worksheet(application, n)).ToList();
		}

		public int Count
		{
			get { return sheets.Count; }
		}

		/// <summary>A worksheet by 1-based index or by name.</summary>
		[IndexerName("Item")]
		public Worksheet this[object Index]
		{
			get { return Index is string ? sheets.Single(s => s.Name == (string) Index) : sheets[Convert.ToInt32(Index) - 1]; }
		}
	}

	/// <summary>Automation add-ins Excel knows, by ProgID; an installed one is loaded with Excel.</summary>
	public class AddIns
	{
		readonly List<AddIn> list = new List<AddIn>();

		public AddIn Add(string Filename, object CopyFile)
		{
			AddIn addIn = list.Find(a => a.Name == Filename);
			if (addIn != null)
				return addIn;
			if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => Registers(a, Filename)))
				throw new COMException("Unable to get the Add property of the AddIns class: no add-in " + Filename);
			addIn = new AddIn(Filename);
			list.Add(addIn);
			return addIn;
		}

		/// <summary>Whether the assembly holds a class of that ProgID (one that cannot be read holds none).</summary>
		static bool Registers(Assembly assembly, string progId)
		{
			try
			{
				return !assembly.IsDynamic && assembly.GetExportedTypes()
					.Any(t => t.GetCustomAttributes(typeof(ProgIdAttribute), false).Cast<ProgIdAttribute>().Any(p => p.Value == progId));
			}
			catch (Exception)
			{
				return false;
			}
		}

		public int Count
		{
			get { return list.Count; }
		}

		[IndexerName("Item")]
		public AddIn this[object Index]
		{
			get { return Index is string ? list.Find(a => a.Name == (string) Index) : list[Convert.ToInt32(Index) - 1]; }
		}
	}

	public class AddIn
	{
		internal AddIn(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
		public bool Installed { get; set; }
	}
}
