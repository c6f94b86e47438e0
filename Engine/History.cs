using System;
using System.Collections.Generic;
using BravoNor.Engine.Records;

namespace BravoNor.Engine
{
    /// <summary>
    /// The records written while a game runs, in order.
    /// </summary>
    public class History
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        private readonly List<Record> BackingRecords = new List<Record>();

        public IReadOnlyList<Record> Records
        {
            get { return BackingRecords; }
        }

        /// <summary>
        /// Appends a clean record of type T from the pool and returns it for the caller to fill.
        /// </summary>
        public T AddRecord<T>() where T : Record
        {
            T record = Instances != null ? Instances.Acquire<T>(false) : (T)Activator.CreateInstance(typeof(T), true);
            BackingRecords.Add(record);
            return record;
        }

        public void AddRecord(Record record)
        {
            BackingRecords.Add(record);
        }

        public void RemoveAllRecords()
        {
            if (Instances != null)
            {
                foreach (Record record in BackingRecords)
                {
                    Instances.Return(record);
                }
            }
            BackingRecords.Clear();
        }
    }
}
