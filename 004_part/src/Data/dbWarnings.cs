/*
 * Reads and marks the rows that link warning documents to employees, all through a shared
 * dbHelper. The two update methods stamp a single link row as downloaded or as read, using the
 * database's local timestamp. The two queries share one select that joins each link row to its
 * document (name and date) and its employee (number and name). Both queries sort by document date
 * and then employee number.
 */
using System;
using System.Data;

namespace Data
{
    public class dbWarnings
    {
        private readonly dbHelper db;

        public dbWarnings(dbHelper db)
        {
            this.db = db;
        }

        /// <summary>
        /// The select ends in a space and has no where clause, so each query appends its own "where
        /// ... order by". The aliases document and date come from warningsDocuments, and number and
        /// name come from employees.
        /// </summary>
        private const string DocumentsEmployees = @"select we.*, w.name as document, w.date, e.number, e.name from warningsDocumentsEmployees we
            join warningsDocuments w on w.idWarningsDocuments = we.idWarningsDocuments join employees e on e.idEmployees = we.idEmployees ";

        public int UpdateWarningsDocumentsEmployeesDownload(string id)
        {
            // The flag and its date are set in one statement, so they cannot disagree. Calling
            // this again only moves downloadDate to the later time.
            return db.Execute("update warningsDocumentsEmployees set download = true, downloadDate = localtimestamp where idWarningsDocumentsEmployees = @p0", id);
        }

        public int UpdateWarningsDocumentsEmployeesReaded(string id)
        {
            return db.Execute("update warningsDocumentsEmployees set readed = true, readedDate = localtimestamp where idWarningsDocumentsEmployees = @p0", id);
        }

        // each filter "" for any
        public DataTable GetWarningsDocumentsEmployees(string idWarningsDocuments, string idEmployees)
        {
            // "@p0 = ''" lets an empty filter match every row. For example, ("", "7") returns
            // every document linked to employee 7.
            return db.Fill(DocumentsEmployees + "where (@p0 = '' or we.idWarningsDocuments = @p0) and (@p1 = '' or we.idEmployees = @p1) order by w.date, e.number", idWarningsDocuments, idEmployees);
        }

        // lists: comma-separated ids; the documents dated in the period
        public DataTable GetWarningsDocumentsEmployeesByWarnings(string listIdWarnings, string listIdEmployees, DateTime startDate, DateTime endDate)
        {
            // string_to_array turns "3,5" into {3,5}, and any() matches either id. "between"
            // includes both startDate and endDate.
            return db.Fill(DocumentsEmployees + "where we.idWarningsDocuments = any(string_to_array(@p0, ',')) and we.idEmployees = any(string_to_array(@p1, ',')) and w.date between @p2 and @p3 order by w.date, e.number",
                listIdWarnings, listIdEmployees, startDate, endDate);
        }
    }
}
