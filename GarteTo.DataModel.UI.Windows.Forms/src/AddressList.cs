namespace GarteTo.DataModel.UI.Windows.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class AddressList<T> : List<T>
        where T : AddressDatabase
    {
        /// <summary>Максимальное кол-во адресов в истории.</summary>
        protected int maxCount;
        /// <summary>Индекс в списке адресов, с которого начинать запись.</summary>
        protected int indexFirst;
        /// <summary>Следует ли использовать первый элемент списка для оформления списка.</summary>
        protected bool needDummy;

        /// <summary>Создает новый экземпляр класса <see cref="AddressList`1"/>.</summary>
        /// <param name="capacity">Выделенное кол-во элементов.</param>
        /// <param name="needDummyElement">Следует ли использовать первый элемент списка для оформления списка.</param>
        public AddressList(int capacity, bool needDummyElement)
            : base()
        {
            this.needDummy = needDummyElement;
            indexFirst = needDummy ? 1 : 0;
            // The cap counts the reserved placeholder slot, so capacity 10 with a placeholder
            // gives 11. A negative capacity gives -1, and so does zero without a placeholder in
            // effect, because the cap check below only runs when maxCount is above zero.
            maxCount = capacity >= 0 ? capacity + indexFirst : -1;
        }

        /// <summary>Следует ли использовать первый элемент списка для оформления списка.</summary>
        internal bool NeedDummy
        {
            get { return needDummy; }
        }

        /// <summary>Кол-во элементов в списке.</summary>
        internal new int Count
        {
            get
            {
                // The reserved slot is left out of the count whenever the list is not empty, so
                // three stored entries with a placeholder report 2.
                return (base.Count > 0) ? base.Count - indexFirst : 0;
            }
        }

        /// <summary>Индекс в списке адресов, с которого начинать запись.</summary>
        public int IndexFirst
        {
            get { return indexFirst; }
        }

        /// <summary>Добавляет элемент в конец списка.</summary>
        /// <param name="item">Добавляемый элемент.</param>
        internal void Add(T item)
        {
            if (object.Equals(item, null))
            {
                return;
            }

            string txt = item.ToString();
            if (string.IsNullOrEmpty(txt))
            {
                return;
            }

            if (txt != AddressDatabase.Dummy)
            {
                // Trimming happens before the insert, so the entry being added is never the one
                // dropped; a repeated address takes its own place instead.
                if (maxCount > 0 && base.Count >= maxCount && !this.Contains(item))
                {
                    RemoveAt(base.Count - 1);
                }

                // A repeated address is moved to the top instead of being stored twice, using the
                // equality that T defines.
                if (this.Contains(item))
                {
                    this.Remove(item);
                }

                // The newest address goes just below the placeholder slot, which keeps the list
                // most-recent-first.
                if (Count >= indexFirst)
                {
                    this.Insert(this.indexFirst, item);
                }
                else
                {
                    base.Add(item);
                }
                return;
            }

            // Only one placeholder is accepted, and only when the list was built to reserve one.
            if (!needDummy || this.Contains(item))
            {
                return;
            }

            if (base.Count > 0)
            {
                this.Insert(0, item);
            }
            else
            {
                base.Add(item);
            }
            // Clearing the flag blocks any later placeholder, while indexFirst keeps the reserved
            // slot at 1.
            needDummy = false;
        }

        /// <summary>Получает строковый массив элементов списка.</summary>
        /// <returns>Таблица строк.</returns>
        public string[] GetStringArray()
        {
            List<string> strs = this.ConvertAll(ConvertToString);
            // Only the first match is removed, and the list holds at most one placeholder.
            strs.Remove(AddressDatabase.Dummy);
            return strs.ToArray();
        }

        /// <summary>Преобразовывает элемент списка в строку.</summary>
        /// <param name="item">Исходный элемент.</param>
        /// <returns>Строковое представление элемента.</returns>
        protected string ConvertToString(T item)
        {
            return item.ToString();
        }

        /// <summary>Создает новый источник данных на основе текущего списка.</summary>
        /// <returns>Источник данных.</returns>
        internal BindingSource GetBindingSource()
        {
            return new BindingSource() { DataSource = this };
        }
    }
}
