/*
 * Three TextBox2 subclasses that differ only in the Validation mode their constructor sets (Text,
 * NumericUnit or Numeric), so a preconfigured box can be placed without setting Validation by
 * hand.
 */
using System.Windows.Forms;
using Peldetix.Library.CE.SIP.WR;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Library.CE.Controls
{
    public class TextBox2Text : TextBox2
    {
        public TextBox2Text()
            : base()
        {
            this.Validation = SipEnums.eValidation.Text;
        }
    }

    public class TextBox2NumUnit : TextBox2
    {
        public TextBox2NumUnit()
            : base()
        {
            this.Validation = SipEnums.eValidation.NumericUnit;
        }
    }

    public class TextBox2Num : TextBox2
    {
        public TextBox2Num()
            : base()
        {
            this.Validation = SipEnums.eValidation.Numeric;
        }
    }
}
