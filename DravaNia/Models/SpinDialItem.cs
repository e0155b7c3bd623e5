/*
 * Describes one wheel segment with number, rotation, type and brush, and derives its image file
 * and coin flag from the type.
 */
using Xamarin.Forms;

namespace DravaNia.Models
{
    public class SpinDialItem
    {
        public int Number { get; set; }
        public int Rotation { get; set; }
        public string Type { get; set; }
        public Brush Color { get; set; }
        /// <summary>
        /// Only the exact, case-sensitive type Diamond gives the diamond image; any other value,
        /// null included, gives the coin image.
        /// </summary>
        public string DisplatData { get {
                if (Type == "Diamond")
                    return "diamond.png"; 
                else        
                    return "Coin.png"; 
            }  }

        /// <summary>
        /// Always the opposite of the Diamond check above: true for every type except Diamond.
        /// </summary>
        public bool IsSaltCoin { get
            {
                if (Type == "Diamond")
                    return false;
                else
                    return true;
            }
}
    }
}
