/*
 * Provides two validation overloads for a wizard step, one taking an address connection and one a
 * path; each returns true regardless of its arguments.
 */
using GarteTo.DataModel.MsSql;

namespace GarteTo.DataModel.UI.Windows.Forms
{
    internal class ErrorProvider
    {
        internal bool Proverka(WizardStep currentStep, AddressConnection item)
        {
                                 
            return true;
        }
        internal bool Proverka(WizardStep currentStep, string path)
        {

            return true;
        }
               
    }
}
