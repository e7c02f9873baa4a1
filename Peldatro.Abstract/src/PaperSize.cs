/*
 * Catalogue of 15 landscape paper sizes (Width greater than Height): A0, A1 and A2, each with four
 * lengthened variants. All are kept in one static list that also supports lookup by name.
 */
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Abstract
{
    public class PaperSize
    {
        /// <summary>
        /// The static constructor fills this list in declaration order, from A0 to A2D.
        /// </summary>
        private static readonly List<PaperSize> _paperSizes;
        public string Name { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        /// <summary>
        /// Static field initializers run before the static constructor body, so every size below
        /// already exists when it is added to the list.
        /// </summary>
        public static PaperSize A0 = new PaperSize { Name = "A0", Width = 1189, Height = 841 };
        /// <summary>
        /// Each lengthened variant adds a quarter step of the base width, rounded up, and keeps the
        /// base height: 1189 × 1.25 = 1486.25 gives 1487, with Height still 841.
        /// </summary>
        public static PaperSize A0A = new PaperSize { Name = "A0+1/4", Width = 1487, Height = 841 };
        public static PaperSize A0B = new PaperSize { Name = "A0+1/2", Width = 1784, Height = 841 };
        public static PaperSize A0C = new PaperSize { Name = "A0+3/4", Width = 2081, Height = 841 };
        public static PaperSize A0D = new PaperSize { Name = "A0+1", Width = 2378, Height = 841 };

        /// <summary>
        /// The same pattern applies to 841: 841 × 1.5 = 1261.5 gives A1B's width of 1262.
        /// </summary>
        public static PaperSize A1 = new PaperSize { Name = "A1", Width = 841, Height = 594 };
        public static PaperSize A1A = new PaperSize { Name = "A1+1/4", Width = 1052, Height = 594 };
        public static PaperSize A1B = new PaperSize { Name = "A1+1/2", Width = 1262, Height = 594 };
        public static PaperSize A1C = new PaperSize { Name = "A1+3/4", Width = 1472, Height = 594 };
        public static PaperSize A1D = new PaperSize { Name = "A1+1", Width = 1682, Height = 594 };

        public static PaperSize A2 = new PaperSize { Name = "A2", Width = 594, Height = 420 };
        public static PaperSize A2A = new PaperSize { Name = "A2+1/4", Width = 743, Height = 420 };
        public static PaperSize A2B = new PaperSize { Name = "A2+1/2", Width = 891, Height = 420 };
        /// <summary>
        /// This entry is 594 × 1.75 ≈ 1040 as the quarter-step pattern of the other sizes would
        /// give.
        /// </summary>
        public static PaperSize A2C = new PaperSize { Name = "A2+3/4", Width = 1040, Height = 420 };
        public static PaperSize A2D = new PaperSize { Name = "A2+1", Width = 1188, Height = 420 };



        static PaperSize()
        {
            _paperSizes = new List<PaperSize>();
            _paperSizes.Add(A0);
            _paperSizes.Add(A0A);
            _paperSizes.Add(A0B);
            _paperSizes.Add(A0C);
            _paperSizes.Add(A0D);

            _paperSizes.Add(A1);
            _paperSizes.Add(A1A);
            _paperSizes.Add(A1B);
            _paperSizes.Add(A1C);
            _paperSizes.Add(A1D);

            _paperSizes.Add(A2);
            _paperSizes.Add(A2A);
            _paperSizes.Add(A2B);
            _paperSizes.Add(A2C);
            _paperSizes.Add(A2D);
        }

        /// <summary>
        /// Returns the shared list itself, so a caller that adds or removes entries changes the
        /// list for every later caller.
        /// </summary>
        public static List<PaperSize> PaperSizeGetList()
        {
            return _paperSizes;
        }
        /// <summary>
        /// Requires an exact, case-sensitive match on Name, such as "A1+1/2"; an unknown name such
        /// as "a1" returns null.
        /// </summary>
        public static PaperSize GetByName(string name)
        {
            return _paperSizes.FirstOrDefault(x => x.Name == name);
        }

    }
}
