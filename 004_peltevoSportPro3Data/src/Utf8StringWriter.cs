using System.IO;
using System.Text;

namespace peltevo.SportPro3.Data
{
    /// <summary>
    /// StringWriter that reports UTF-8 as its encoding instead of the default UTF-16,
    /// so the header written with it declares UTF-8.
    /// </summary>
    public class Utf8StringWriter : StringWriter
    {
        public Utf8StringWriter(StringBuilder sb) : base(sb)
        { }

        /// <summary>
        /// XML writers take the declared encoding from this property; the StringBuilder still holds
        /// the characters themselves.
        /// </summary>
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }
}
