/*
 * Lets the user switch one winding on or off, pick its type on a SpecialButton and enter first and
 * last tap numbers. The button choices come from ProfilTypes.strWindingCombi.AllCombies:
 * SetButtons() lists every distinct primary id as selectable, while SetButtons(string) lists the
 * secondary ids and enables only those paired with the given primary id. Both a new button value
 * and a change of the check box raise WindingChanged. The check box also enables or disables the
 * button and both tap fields.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Peldetix.Toolbox.Library;
using Peldetix.DataAdapter;


namespace Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig.New
{
    public partial class WindingEditor : DevExpress.XtraEditors.XtraUserControl
    {
        private DataAdapter.DataAdapter.WS WindingSystem;

        public WindingEditor()
        {
            InitializeComponent();
            sBWinding.ValueChanged += new EventHandler(sBWinding_ValueChanged);
        }

        public bool AllowChangeUse
        {
            // The check box stays disabled for the primary system whatever is passed. The handler
            // is called directly so the enabled state of the inputs is refreshed and
            // WindingChanged is raised even when Checked does not change.
            set { chkUse.Enabled = value && WindingSystem != DataAdapter.DataAdapter.WS.Primary; chkUse_CheckedChanged(this, null); }
        }
        public string CurrentID
        {
            get { return sBWinding.GetCurrentId(); }
        }
        public DataAdapter.DataAdapter.WS WindingSystemSec
        {
            get { return WindingSystem; }
            // Primary and Secondary start checked and any other system unchecked. Only Primary
            // locks the check box.
            set { WindingSystem = value; chkUse.Text = string.Format("Use {0} WS", value.ToString()); chkUse.Checked = value == DataAdapter.DataAdapter.WS.Primary || value == DataAdapter.DataAdapter.WS.Secondary; chkUse.Enabled = value != DataAdapter.DataAdapter.WS.Primary; }
        }
        public bool Use
        {
            get { return chkUse.Checked; }
            set { chkUse.Checked = value; }
        }
        public string Schaltgruppe
        {
            get { return sBWinding.GetCurrentId(); }
            set { sBWinding.SetNewId(value); }
        }
        public int FirstTap
        {
            // Empty or non-numeric text throws FormatException, and a value outside -32768..32767
            // throws OverflowException.
            get { return Convert.ToInt16(txtFirstTap.Text); }
        }
        public int LastTap
        {
            get { return Convert.ToInt16(txtLastTap.Text); }
        }

        /// <summary>
        /// Keeps the first entry per id, so combinations (A,x), (A,y), (B,x) give primary buttons
        /// A, B or secondary buttons x, y.
        /// </summary>
        public static ArrayList GetButtons(bool Sec, bool Enable)
        {
            ArrayList al = new ArrayList();
            bool found = false;
            SpecialButton.ButtonValueType newValue;
            foreach (ProfilTypes.strWindingCombi dr in ProfilTypes.strWindingCombi.AllCombies)
            {
                string id = dr.TypPrim.PrimId;
                string text = dr.TypPrim.PrimText;
                if (Sec)
                {
                    id = dr.TypSec.SecId;
                    text = dr.TypSec.SecText;
                }
                found = false;
                foreach (SpecialButton.ButtonValueType bv in al)
                {
                    if (id == bv.id) found = true;
                }
                if (!found)
                {
                    newValue = new SpecialButton.ButtonValueType();
                    newValue.id = id;
                    newValue.text = text;
                    newValue.selectable = Enable;
                    al.Add(newValue);
                }
            }
            return al;
        }
        /// <summary>
        /// With the combinations above, "A" makes x and y selectable, while "B" makes only x
        /// selectable.
        /// </summary>
        private ArrayList GetButtonsSec(string Schaltgruppe)
        {
            ArrayList al = GetButtons(true, false);
            for (int i = 0; i < al.Count; i++)
            {
                SpecialButton.ButtonValueType nbv = (SpecialButton.ButtonValueType)al[i];
                foreach (ProfilTypes.strWindingCombi dr in ProfilTypes.strWindingCombi.AllCombies)
                {
                    if (dr.TypPrim.PrimId == Schaltgruppe && dr.TypSec.SecId == nbv.id)
                    {
                        nbv.selectable = true;
                        // The changed value is stored back at index i so the list holds the
                        // selectable flag.
                        al[i] = nbv;
                        break;
                    }
                }
            }
            return al;
        }

        public void SetButtons()
        {
            sBWinding.ClearButtonValues();
            ArrayList al = new ArrayList();
            foreach (SpecialButton.ButtonValueType bv in GetButtons(false, true))
                al.Add(bv);
            sBWinding.ButtonValues = al;
        }
        public void SetButtons(string TypPrim)
        {
            sBWinding.ClearButtonValues();
            sBWinding.ButtonValues = GetButtonsSec(TypPrim);
        }

        public event EventHandler WindingChanged;
        protected void OnWindingChanged()
        {
            // Subscribers receive null instead of an EventArgs instance.
            if (WindingChanged != null) WindingChanged(this, null);
        }

        private void sBWinding_ValueChanged(object sender, EventArgs e)
        {
            OnWindingChanged();
        }
        private void chkUse_CheckedChanged(object sender, EventArgs e)
        {
            // The event fires before the inputs are enabled or disabled, so handlers can read Use
            // but see the inputs' previous enabled state.
            OnWindingChanged();
            sBWinding.Enabled = Use;
            txtFirstTap.Enabled = Use;
            txtLastTap.Enabled = Use;
        }
    }
}
