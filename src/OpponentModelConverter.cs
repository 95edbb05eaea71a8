/*
 * Gives a property grid an exclusive drop-down of the opponent model names known to
 * OpponentModelManager, rebuilt from the manager each time the list is requested.
 */
using BradeBex.OpponentModel;

namespace BradeBex.Poker
{
    public class OpponentModelConverter : System.ComponentModel.StringConverter
    {
        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            // The current names are copied into an array on every call, so newly added models show
            // up the next time the drop-down opens.
            return new System.ComponentModel.TypeConverter.StandardValuesCollection(OpponentModelManager.Instance.OpponentModelNames.ToArray());
        }
    }
}
