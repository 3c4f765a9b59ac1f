/*
 * Models codes linked into rings of two or three nodes, which the linking constructors close by
 * pointing the last node back to the first. Phase walks that ring by letter, and CheckCodes checks
 * that each listed node sits in a ring of three with equal code lengths.
 */
using System;

namespace Peldetix.DataAdapter
{
    public class RelaisCodeHX
    {

        /// <summary>
        /// Throws on the first entry whose three ring members do not all have length Len, or whose
        /// ring does not return to it after three Next steps. A two-node ring fails because three
        /// steps end on its partner, and a null link ends in a NullReferenceException.
        /// </summary>
        public static void CheckCodes(RelaisCodeHX[] ArrCodes, int Len)
        {
            foreach (RelaisCodeHX o in ArrCodes)
            {
                if (o.Code.Length != Len || o.Next.Code.Length != Len || o.Next.Next.Code.Length != Len
                    || o != o.Next.Next.Next)
                {
                    throw new Exception(o.Bez + " Wrong");
                }
            }
        }

        public string Code, Value, Bez;

        public RelaisCodeHX _Next;

        public RelaisCodeHX() { Bez = string.Empty; Code = string.Empty; Value = string.Empty; _Next = null; }

        public RelaisCodeHX(string Code, string Value, string Bez)
        {
            this.Code = Code; this.Value = Value; this.Bez = Bez;
        }

        /// <summary>
        /// Links this, then Next, then NextNext, back to this, replacing any links those nodes
        /// already had.
        /// </summary>
        public RelaisCodeHX(string Code, string Value, string Bez, RelaisCodeHX Next, RelaisCodeHX NextNext)
            : this(Code, Value, Bez)
        { _Next = Next; _Next._Next = NextNext; _Next._Next._Next = this; }

        /// <summary>
        /// Forms a two-node ring in which each node's Next is the other.
        /// </summary>
        public RelaisCodeHX(string Code, string Value, string Bez, RelaisCodeHX Next)
            : this(Code, Value, Bez)
        {
            _Next = Next;
            _Next._Next = this;
        }

        public RelaisCodeHX Next
        {
            get
            {
                return _Next;
            }
        }
        
        /// <summary>
        /// 'B' moves one step and 'C' moves two, so in a ring A, B, C, calling Phase('C') on A
        /// returns C. Any other letter returns this node.
        /// </summary>
        public RelaisCodeHX Phase(char ph)
        {
            if (ph == 'B') return Next;
            if (ph == 'C')
            {
                if (Next == null) return null;
                return Next.Next;
            }
            return this;
        }
        public override string ToString()
        {
            return Bez;
        }
    }
}
