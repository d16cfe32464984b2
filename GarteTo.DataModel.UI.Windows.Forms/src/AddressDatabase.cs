using System;
using System.Text;
using System.Windows.Forms;
using GarteTo.DataModel.Localization;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	public abstract class AddressDatabase
    {
        protected bool isDummyElement;
        protected bool isTested;
        protected string sourceString;
        public const string Dummy = "Dummy";

		/// <summary>
		/// Default constructor - creates an element with an empty address.
		/// </summary>
		protected AddressDatabase() : this(string.Empty)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AddressDatabase"/> class.
		/// </summary>
		/// <param name="address">The address.</param>
		protected AddressDatabase(string address)
		{
			// Null and empty both become an empty string, so an element built from null equals one
			// built from an empty string.
			this.sourceString = String.IsNullOrEmpty(address) ? string.Empty : address;
			// Dummy status is taken only from the constructor argument, and the dummy is marked as
			// tested so IsValid returns true without a checker.
			this.isDummyElement = this.sourceString == Dummy;
			this.isTested = this.isDummyElement;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is dummy.
		/// </summary>
		/// <value>
		///     <c>true</c> if this instance is dummy; otherwise, <c>false</c>.
		/// </value>
		internal bool IsDummy
		{
			get { return this.isDummyElement; }
		}

		#region Операция [==]

		/// <summary>
		/// Compares two objects for equality.
		/// </summary>
		/// <param name="op1">Left operand.</param>
		/// <param name="op2">Right operand.</param>
		/// <returns>
		/// Bool - objects are equal.
		/// </returns>
		public static bool operator ==(AddressDatabase op1, AddressDatabase op2)
		{
			// With a null operand, the result is true only when both are null, and ToLower is
			// never reached.
			if (object.ReferenceEquals(op1, null)
				|| object.ReferenceEquals(op2, null))
			{
				return object.ReferenceEquals(op1, op2);
			}
			// Comparison ignores letter case, so "Server=A" equals "server=a".
			return op1.sourceString.ToLower() == op2.sourceString.ToLower();
		}

		#endregion

		#region Операция [!=]

		/// <summary>
		/// Compares two objects for inequality.
		/// </summary>
		/// <param name="op1">Left operand.</param>
		/// <param name="op2">Right operand.</param>
		/// <returns>
		/// Bool - items are unequal.
		/// </returns>
		public static bool operator !=(AddressDatabase op1, AddressDatabase op2)
		{
			return !(op1 == op2);
		}

		#endregion

		#region Переопределение [Equals]

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>.
		/// </summary>
		/// <param name="other">The <see cref="T:System.Object"></see> to compare with the current <see cref="T:System.Object"></see>.</param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>; otherwise, false.
		/// </returns>
		public override bool Equals(object other)
		{
			// Objects of any other type are never equal.
			return other is AddressDatabase && this.Equals((AddressDatabase)other);
		}

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <param name="other">An object to compare with this object.</param>
		/// <returns>
		/// true if the current object is equal to other; otherwise, false.
		/// </returns>
		public bool Equals(AddressDatabase other)
		{
			if (object.ReferenceEquals(null, other))
			{
				return false;
			}

			if (object.ReferenceEquals(this, other))
			{
				return true;
			}

			return other.sourceString.ToLower() == this.sourceString.ToLower();
		}

		#endregion

		#region Переопределение [GetHashCode]		

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"></see>.
		/// </returns>
		public override int GetHashCode()
		{
			if (sourceString == null)
			{
				return 0;
			}
			// Lowers the case the same way as Equals, so elements that compare equal hash alike.
			return sourceString.ToLower().GetHashCode();
		}

		#endregion

		#region Переопределение [ToString]

		/// <summary>
		/// Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
		/// </returns>
		public override string ToString()
		{
			return this.sourceString;
		}

		#endregion

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		/// <value>The text.</value>
		public virtual string Text
		{
			get
			{
				// The dummy shows the localized text instead of its stored address.
				return IsDummy ? GetDummyText() : this.sourceString;
			}
			set
			{
				// Setting a different text clears a cached pass so the next IsValid call checks
				// again; setting the same text keeps the result.
				this.isTested = (this.isTested && this.sourceString != value) ? false : this.isTested;
				this.sourceString = value;
			}
		}

        /// <summary>
        /// Индикации, является ли объект верным.
        /// </summary>
		/// <returns>Bool - объект верный.</returns>
		public bool IsValid()
		{
			// Only a passing check is kept: a false result leaves isTested unset, so the checker
			// runs again on every call until it passes.
			if (!this.isDummyElement && !this.isTested)
			{
				this.isTested = Validate(this);
			}
			return isTested;
		}

		/// <summary>
		/// Производит проверку правильности адреса.
		/// </summary>
		/// <param name="addressDB">Адрес.</param>
		/// <returns>
		/// Bool - успешность проверки исходной строки адреса.
		/// </returns>
		private static bool Validate(AddressDatabase addressDB)
		{
            AddressValider validater = null;

			// The checker is chosen by runtime type; any other subclass gets none and is reported
			// invalid.
			if (addressDB is AddressConnection)
			{
                validater = new ConnectionValider(addressDB);
			}
			else if (addressDB is AddressAssembly)
			{
				validater = new AssemblyValider(addressDB);
			}
			else if (addressDB is AddressPath)
			{
				validater = new PathValider(addressDB);
			}

			if (validater == null)
			{
				return false;
			}

			return validater.Validate();
		}

		/// <summary>
		/// Gets the text for the dummy element.
		/// </summary>
		/// <remarks>Text for the dummy element is the localized string, "(New...)" by default.</remarks>
		/// <returns>The text for the dummy element.</returns>
		internal static string GetDummyText()
		{
			return Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.ConnectToDbControl","new","(New...)");
		}
	}
}
