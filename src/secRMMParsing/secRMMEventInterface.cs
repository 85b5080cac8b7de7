/*
 * Declares what each parsed event offers: filling common and type-specific fields, formatting
 * selected columns, and listing column values.
 */
using System.Collections.Generic;

namespace secRMMParsing
{
    public interface secRMMEventInterface
    {
        void AddCommonData();
        void AddUnCommonData();
        string Output(string stringColumns_in, string stringFormat_in);
        List<string> ListColumValues
        {
            get;
        }
    }
}
