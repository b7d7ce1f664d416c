using System;
using System.Collections.Generic;
using System.Linq;

namespace MainModule.Drop
{
    /// <summary>
    /// Rows already read from a table, looked up by a condition.
    /// </summary>
    public class RowList<T>
    {
        private readonly List<T> rows;

        public RowList(List<T> rows)
        {
            this.rows = rows ?? new List<T>();
        }

        public IEnumerable<T> Get(Func<T, bool> where)
        {
            return rows.Where(where);
        }
    }
}
