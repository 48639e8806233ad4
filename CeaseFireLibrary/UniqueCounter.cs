using System.Data.Common;

namespace CeaseFireLibrary
{
    public static class UniqueCounter
    {
        /// <summary>The next number of a named counter, drawn inside the transaction (a rollback gives it back).</summary>
        public static string GetUniqeCounter(CounterName counter, DbTransaction tran)
        {
            object value = TransactionManager.ExecuteScalar(tran, @"insert into countermaster (countername, lastvalue) values (@p0, 1)
                on conflict (countername) do update set lastvalue = countermaster.lastvalue + 1 returning lastvalue", counter.ToString());
            return value == null ? null : value.ToString();
        }
    }
}
