namespace Peldetix.DataAdapter.Mapping.CAPO
{
    /// <summary>
    /// The raw CAPO measurement values a formatter exists for (FormatCapo); MultiConverter takes
    /// one as its parameter to pick the formatter.
    /// </summary>
    public enum RawProperties
    {
        APwr10k,
        APwr,
        Cx,
        Freq,
        INx,
        Lx,
        Pf,
        Pwr,
        QInd,
        RelTime,
        Tand,
        Temp,
        Volt
    }
}
