namespace BarcodeImaging
{
  using System.Reflection;

  /// <summary>
  /// Plain string values for the linear barcode part: the Code 39 full-ASCII mappings (entry i
  /// encodes ASCII i, read by Code39ExtendedEncoder in that order), the defaults and the pieces of
  /// the image address the control sends to BarcodeGeneratorHandler.
  /// </summary>
  internal static class StringTable
  {
    internal static string І() { return "%U"; }
    internal static string Ї() { return "$A"; }
    internal static string Ј() { return "$B"; }
    internal static string Љ() { return "$C"; }
    internal static string Њ() { return "$D"; }
    internal static string Ћ() { return "$E"; }
    internal static string Ќ() { return "$F"; }
    internal static string Ў() { return "$G"; }
    internal static string Џ() { return "$H"; }
    internal static string А() { return "$I"; }
    internal static string Б() { return "$J"; }
    internal static string В() { return "$K"; }
    internal static string Г() { return "$L"; }
    internal static string Д() { return "$M"; }
    internal static string Е() { return "$N"; }
    internal static string Ж() { return "$O"; }
    internal static string З() { return "$P"; }
    internal static string И() { return "$Q"; }
    internal static string Й() { return "$R"; }
    internal static string К() { return "$S"; }
    internal static string Л() { return "$T"; }
    internal static string М() { return "$U"; }
    internal static string Н() { return "$V"; }
    internal static string О() { return "$W"; }
    internal static string П() { return "$X"; }
    internal static string Р() { return "$Y"; }
    internal static string С() { return "$Z"; }
    internal static string Т() { return "%A"; }
    internal static string У() { return "%B"; }
    internal static string Ф() { return "%C"; }
    internal static string Ч() { return "%D"; }
    internal static string Ц() { return "%E"; }
    internal static string DecodeStringAt1114() { return " "; }
    internal static string Ш() { return "/A"; }
    internal static string Щ() { return "/B"; }
    internal static string Ъ() { return "/C"; }
    internal static string Ы() { return "/D"; }
    internal static string Ь() { return "/E"; }
    internal static string Э() { return "/F"; }
    internal static string Ю() { return "/G"; }
    internal static string Я() { return "/H"; }
    internal static string а() { return "/I"; }
    internal static string б() { return "/J"; }
    internal static string в() { return "/K"; }
    internal static string г() { return "/L"; }
    internal static string д() { return "-"; }
    internal static string е() { return "."; }
    internal static string ж() { return "/O"; }
    internal static string Τ() { return "0"; }
    internal static string Μ() { return "1"; }
    internal static string з() { return "2"; }
    internal static string и() { return "3"; }
    internal static string й() { return "4"; }
    internal static string к() { return "5"; }
    internal static string л() { return "6"; }
    internal static string м() { return "7"; }
    internal static string н() { return "8"; }
    internal static string о() { return "9"; }
    internal static string п() { return "/Z"; }
    internal static string р() { return "%F"; }
    internal static string с() { return "%G"; }
    internal static string т() { return "%H"; }
    internal static string у() { return "%I"; }
    internal static string ф() { return "%J"; }
    internal static string ч() { return "%V"; }
    internal static string ц() { return "A"; }
    internal static string DecodeStringAt612() { return "B"; }
    internal static string ш() { return "C"; }
    internal static string щ() { return "D"; }
    internal static string ъ() { return "E"; }
    internal static string ы() { return "F"; }
    internal static string ь() { return "G"; }
    internal static string э() { return "H"; }
    internal static string ю() { return "I"; }
    internal static string я() { return "J"; }
    internal static string ё() { return "K"; }
    internal static string ђ() { return "L"; }
    internal static string ѓ() { return "M"; }
    internal static string є() { return "N"; }
    internal static string ѕ() { return "O"; }
    internal static string і() { return "P"; }
    internal static string ї() { return "Q"; }
    internal static string ј() { return "R"; }
    internal static string љ() { return "S"; }
    internal static string њ() { return "T"; }
    internal static string ћ() { return "U"; }
    internal static string ќ() { return "V"; }
    internal static string ў() { return "W"; }
    internal static string џ() { return "X"; }
    internal static string Ґ() { return "Y"; }
    internal static string ґ() { return "Z"; }
    internal static string Ғ() { return "%K"; }
    internal static string ғ() { return "%L"; }
    internal static string Җ() { return "%M"; }
    internal static string җ() { return "%N"; }
    internal static string Қ() { return "%O"; }
    internal static string қ() { return "%W"; }
    internal static string Ҝ() { return "+A"; }
    internal static string ҝ() { return "+B"; }
    internal static string Ң() { return "+C"; }
    internal static string ң() { return "+D"; }
    internal static string Ү() { return "+E"; }
    internal static string ү() { return "+F"; }
    internal static string Ұ() { return "+G"; }
    internal static string ұ() { return "+H"; }
    internal static string Ҳ() { return "+I"; }
    internal static string ҳ() { return "+J"; }
    internal static string Ҹ() { return "+K"; }
    internal static string ҹ() { return "+L"; }
    internal static string Һ() { return "+M"; }
    internal static string һ() { return "+N"; }
    internal static string Ә() { return "+O"; }
    internal static string ә() { return "+P"; }
    internal static string Ө() { return "+Q"; }
    internal static string ө() { return "+R"; }
    internal static string DecodeStringAt482() { return "+S"; }
    internal static string DecodeStringAt2604() { return "+T"; }
    internal static string DecodeStringAt2334() { return "+U"; }
    internal static string DecodeStringAt2326() { return "+V"; }
    internal static string DecodeStringAt2296() { return "+W"; }
    internal static string DecodeStringAt2288() { return "+X"; }
    internal static string DecodeStringAt2260() { return "+Y"; }
    internal static string DecodeStringAt2228() { return "+Z"; }
    internal static string DecodeStringAt1866() { return "%P"; }
    internal static string DecodeStringAt1858() { return "%Q"; }
    internal static string DecodeStringAt1832() { return "%R"; }
    internal static string DecodeStringAt1824() { return "%S"; }
    internal static string DecodeStringAt1258() { return "%T"; }
    internal static string DecodeStringAt600() { return "1234567"; }
    internal static string DecodeStringAt564() { return "Arial"; }
    internal static string DecodeStringAt264() { return "extendGuardBars"; }
    internal static string GetResource() { return "gif"; }
    internal static string AlternateTextKey() { return "AlternateText"; }
    internal static string HexFormat() { return "{0:X}"; }
    internal static string Zero() { return "0"; }
    internal static string One() { return "1"; }
    internal static string Request() { return "BarcodeGeneratorHandler.ashx?"; }
    internal static string Font() { return "&fntFamily="; }
    internal static string Size() { return "&fntSize="; }
    internal static string Unit() { return "&fntUnit="; }
    internal static string Bold() { return "&fntBold="; }
    internal static string Italic() { return "&fntItalic="; }
    internal static string Strikeout() { return "&fntStrike="; }
    internal static string Underline() { return "&fntUnderline="; }

    /// <summary>
    /// The image address: each placeholder goes to the handler parameter that sets the same field.
    /// </summary>
    internal static string Format()
    {
      return "value={0}&type={1}&orientation={2}&barAlignment={3}&calcCheck={4}&code128CharSet={5}"
        + "&barBackColor={6}{7}{8}&barForeColor={9}{10}{11}&textForeColor={12}{13}{14}&textPosition={15}"
        + "&showCheckSum={16}&extendGuardBars={17}&showStartStop={18}&showText={19}&mirrorText={20}"
        + "&txtFullIndents={21}&barcodeMargin={22}&nonPrintingToTxt={23}&jpegQuality={24}&barWidth={25}"
        + "&shrink={26}{27}&output={28}&pictureWidth={29}&pictureHeight={30}";
    }

    internal static string About() { return Assembly.GetExecutingAssembly().FullName; }
  }
}
