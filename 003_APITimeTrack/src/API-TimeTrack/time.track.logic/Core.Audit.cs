/*
 * Builds a Core over the Logic whose DbMethods all its calls use, starting four employee lists
 * empty, and records a system audit entry carrying its text in four languages.
 */
using System.Collections;

namespace time.track.logic
{
    public partial class Core
    {
        public Core(Logic logic)
        {
            _logic = logic;
            employeesIN = new ArrayList();
            employeesLATE = new ArrayList();
            employeesONBREAK = new ArrayList();
            employeesEXTRAHOURS = new ArrayList();
        }

        public int addSystemAudit(string idSystemAuditTypes, string textPT, string textEN, string textFR, string textES, string idUser, string origin)
        {
            return _logic.DbMethods.addSystemAudit(idSystemAuditTypes, textPT, textEN, textFR, textES, idUser, origin);
        }
    }
}
