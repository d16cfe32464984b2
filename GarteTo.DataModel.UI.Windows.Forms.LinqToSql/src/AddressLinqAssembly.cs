using System;
using System.Collections.Generic;
using System.Data.Linq;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	/// <summary>
	/// A LINQ to SQL model type: a DataContext of the chosen assembly.
	/// </summary>
	internal sealed class AddressContext
	{
		internal AddressContext(Type type)
		{
			this.Type = type;
		}

		internal Type Type { get; private set; }

		internal string Text
		{
			get { return this.Type.Name; }
		}
	}

	/// <summary>
	/// The DataContext types of an assembly entry, once AssemblyValider has loaded it.
	/// </summary>
	internal sealed class AddressLinqAssembly
	{
		private readonly List<AddressContext> listContexts = new List<AddressContext>();

		internal AddressLinqAssembly(AddressAssembly address)
		{
			if (!address.IsValid())
			{
				return;
			}

			foreach (Type type in address.Assembly.GetTypes())
			{
				if (TypeUtils.IsDerived(type, typeof(DataContext)) && type != typeof(DataContext))
				{
					this.listContexts.Add(new AddressContext(type));
				}
			}
		}

		internal List<AddressContext> ListContexts
		{
			get { return this.listContexts; }
		}
	}
}
