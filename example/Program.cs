// Does SQL Server's part for the table-valued function, as for
//   SELECT * FROM dbo.secRMMSQLTableValuedFunction('Standalone', 0)
// usage: example <database name> <convert to local: true|false> [csv|xml|html <AllColumns|OnlyRelevantColumns>]
// With two arguments it prints one line a row, the columns of TableDefinition separated by '|';
// with a format and a column choice it prints Output of each event that ProcessEventRecord
// makes, one event a line for csv; an event that cannot be parsed is left out.
using System;
using System.Data.SqlTypes;
using System.Reflection;
using Microsoft.SqlServer.Server;
using secRMMParsing;

class Program
{
    static void Main(string[] args)
    {
        MethodInfo methodinfoInit = typeof(secRMMSQLTableValuedFunction).GetMethod("InitMethod");
        SqlFunctionAttribute sqlfunctionattribute = methodinfoInit.GetCustomAttribute<SqlFunctionAttribute>();
        MethodInfo methodinfoFillRow = typeof(secRMMSQLTableValuedFunction).GetMethod(sqlfunctionattribute.FillRowMethodName);
        // The function's own call of CreateEventRecord: an event that cannot be parsed is no event (null).
        MethodInfo methodinfoProcess = typeof(secRMMSQLTableValuedFunction).GetMethod("ProcessEventRecord", BindingFlags.NonPublic | BindingFlags.Static);

        foreach (secRMMSQLTableValuedFunction.secRMMEvent sre in secRMMSQLTableValuedFunction.InitMethod(args[0], bool.Parse(args[1])))
        {
            if (args.Length >= 4)
            {
                secRMMEventBaseClass sreb = (secRMMEventBaseClass)methodinfoProcess.Invoke(null, new object[] { (long)(int)sre.EventId, (DateTime)sre.CreationDateTime, (string)sre.EventMachine, (string)sre.String01 });
                if (sreb != null)
                {
                    Console.WriteLine(sreb.Output(args[3], args[2]).TrimEnd('\n'));
                }
            }
            else
            {
                object[] objectsRow = new object[methodinfoFillRow.GetParameters().Length];
                objectsRow[0] = sre;
                methodinfoFillRow.Invoke(null, objectsRow);
                string[] stringsColumns = new string[objectsRow.Length - 1];
                for (int i = 1; i < objectsRow.Length; i++)
                {
                    INullable nullable = (INullable)objectsRow[i];
                    if (nullable == null || nullable.IsNull)
                    {
                        stringsColumns[i - 1] = "";
                    }
                    else
                    {
                        stringsColumns[i - 1] = nullable is SqlChars ? new string(((SqlChars)nullable).Value) : nullable.ToString();
                    }
                }
                Console.WriteLine(string.Join("|", stringsColumns));
            }
        }
    }
}
