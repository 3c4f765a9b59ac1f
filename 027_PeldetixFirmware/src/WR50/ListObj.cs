namespace Peldetix.Firmware.WR50
{
    /// <summary>
    /// Eintrag einer Auswahlliste: Wert mit Anzeigetext (ToString).
    /// </summary>
    public class ListObj<T>
    {
        public T Value;
        public string Text;

        public ListObj(T Value, string Text)
        {
            this.Value = Value;
            this.Text = Text;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
