using System.IO;
using System.Text;

// A StringWriter reports UTF-16; this one makes the XML declaration say utf-8.
public class UTFStringWriter : StringWriter {
	public override Encoding Encoding {
		get { return Encoding.UTF8; }
	}
}
