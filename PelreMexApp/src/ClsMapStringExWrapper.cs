using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace PelreMex.App
{
  /// <summary>
  /// カタカナのひらがな変換処理に使う
  /// </summary>
  public class ClsMapStringExWrapper
  {
    private const uint LOCALE_INVARIANT = 0x7f;
    private const uint LOCALE_SYSTEM_DEFAULT = 0x0800;
    private const uint LOCALE_USER_DEFAULT = 0x0400;
    private const string LOCALE_NAME_INVARIANT = "";
    private const string LOCALE_NAME_SYSTEM_DEFAULT = "!x-sys-default-locale";
    private const string LOCALE_NAME_USER_DEFAULT = null;

    private const uint LCMAP_BYTEREV = 0x00000800;
    private const uint LCMAP_FULLWIDTH = 0x00800000;
    private const uint LCMAP_HALFWIDTH = 0x00400000;
    private const uint LCMAP_HIRAGANA = 0x00100000;
    private const uint LCMAP_KATAKANA = 0x00200000;
    private const uint LCMAP_LINGUISTIC_CASING = 0x01000000;
    private const uint LCMAP_LOWERCASE = 0x00000100;
    private const uint LCMAP_SIMPLIFIED_CHINESE = 0x02000000;
    private const uint LCMAP_SORTKEY = 0x00000400;
    private const uint LCMAP_TITLECASE = 0x00000300;
    private const uint LCMAP_TRADITIONAL_CHINESE = 0x04000000;
    private const uint LCMAP_UPPERCASE = 0x00000200;
    private const uint NORM_IGNORENONSPACE = 0x00000002;
    private const uint NORM_IGNORESYMBOLS = 0x00000004;
    private const uint LINGUISTIC_IGNORECASE = 0x00000010;
    private const uint LINGUISTIC_IGNOREDIACRITIC = 0x00000020;
    private const uint NORM_IGNORECASE = 0x00000001;
    private const uint NORM_IGNOREKANATYPE = 0x00010000;
    private const uint NORM_IGNOREWIDTH = 0x00020000;
    private const uint NORM_LINGUISTIC_CASING = 0x08000000;
    private const uint SORT_DIGITSASNUMBERS = 0x00000008;
    private const uint SORT_STRINGSORT = 0x00001000;

    #region Enum
    public enum MapFlag : uint
    {
      /// <summary>
      /// 4 hex digits ("0123" => "3210")
      /// </summary>
      ByteReverse = 0x00800,
      /// <summary>
      /// Converts between half-width (single-byte) characters to full-width (double-byte) characters, if appropriate for the target language. This is usually applied to East Asian locales.
      /// </summary>
      FullWidth = 0x00800000,
      /// <summary>
      /// Converts between full-width (double-byte) characters to half-width (single-byte) characters, if appropriate for the target language. This is usually applied to East Asian locales.
      /// </summary>
      HalfWidth = 0x00400000,
      /// <summary>
      /// Converts between katakana and hiragana. This is usually applied to Japanese locales.
      /// </summary>
      Hiragana = 0x00100000,
      /// <summary>
      /// Converts between hiragana and katakana. This is usually applied to Japanese locales.
      /// </summary>
      Katakana = 0x00200000,
      /// <summary>
      /// Uses linguistic rules for casing, instead of file system rules (default). This applies only to LCMAP_LOWERCASE and LCMAP_UPPERCASE.
      /// </summary>
      LinguisticCasing = 0x01000000,
      /// <summary>
      /// Lowercase
      /// </summary>
      LowerCase = 0x00000100,
      /// <summary>
      /// Converts traditional Chinese characters to simplified Chinese characters. Note that this value cannot be combined with LCMAP_TRADITIONAL_CHINESE.
      /// </summary>
      SimplifiedChinese = 0x02000000,
      /// <summary>
      /// Windows Vista: Use sort keys for string comparison. This comparison maps any options provided to the format appropriate for use with the CompareString and FindNLSString functions. The result is a locale-independent sort key, rather than the typical mapped string.
      /// </summary>
      SortKey = 0x00000400,
      /// <summary>
      /// First Letter Upper Case and the following letters Lower Case
      /// </summary>
      TitleCase = 0x00000300,
      /// <summary>
      /// Converts simplified Chinese characters to traditional Chinese characters. Note that this value cannot be combined with LCMAP_SIMPLIFIED_CHINESE.
      /// </summary>
      TraditionalChinese = 0x04000000,
      /// <summary>
      /// Uppercase
      /// </summary>
      UpperCase = 0x00000200,
      /// <summary>
      /// Windows 2000 and later: Ignore any nonspace combining characters, such as diacritics, when mapping or comparing strings. This option does not ignore combining-character symbol sets such as the Hebrew diacritics.
      /// </summary>
      NormIgnoreNonspace = 0x00000002,
      /// <summary>
      /// Windows 2000 and later: Ignore symbols when comparing strings.
      /// </summary>
      NormIgnoreSymbols = NormIgnoreNonspace << 1,
      /// <summary>
      /// Windows XP and later: Ignore case using linguistic rules.
      /// </summary>
      LinguisticIgnoreCase = 0x00000010,
      /// <summary>
      /// Windows XP and later: Ignore diacritics using linguistic rules.
      /// </summary>
      LinguisticIgnoreDiacritic = 0x00000020,
      /// <summary>
      /// Windows 2000 and later: Ignore case.
      /// </summary>
      NormIgnoreCase = 0x00000001,
      /// <summary>
      /// Windows 2000 and later: Ignore the difference between the two codepoints when mapping or comparing two strings. These codepoints represent Japanese kana characters.
      /// </summary>
      NormIgnoreKanaType = 0x00010000,
      /// <summary>
      /// Windows 2000 and later:Ignore width, for example, the difference between a single-byte character and a double-byte character.
      /// </summary>
      NormIgnoreWidth = 0x20000,
      /// <summary>
      /// Windows Vista: When comparing strings, uses linguistic casing rules regardless of the input to the CompareStringEx function. By default, the function uses linguistic casing rules and the casing depends on the sign of the count parameter that is passed to the function.
      /// </summary>
      NormLinguisticCasing = 0x08000000,
      /// <summary>
      /// Windows XP	Treat digits as numbers during sorting, so that "2" &lt; "10" &lt; "100". For example, the list "Case 1, Case 2, Case 100" is sorted as such, instead of the default, which is "Case 1, Case 100, Case 2".
      /// </summary>
      SortDigitsAsNumbers = 0x00000008,
      /// <summary>
      /// Windows 2000 and later: If the linguistic sorting rules realize that the sequences "space bar" and dash "-" are equivalent, then this one says to sort them as if they were "space bar"="dash".
      /// </summary>
      StringSort = 0x00001000,
    }
    #endregion

    /// <summary>
    /// Sequential layout keeps the field order that the native structure expects.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [SuppressMessage("Microsoft.Design", "CA1049:TypesThatOwnNativeResourcesShouldBeDisposable", Justification = "PInvoke native")]
    private struct LPNLSVERSIONINFO
    {
      public uint dwNLSVersionInfoSize;
      public uint dwNLSVersion;
      public uint dwDefinedVersion;
    }

    [DllImport("Kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
    [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "3#", Justification = "PInvoke native")]
    [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "7#", Justification = "PInvoke native")]
    private static extern int LCMapString(
        uint Locale,
        uint dwMapFlags,
        [MarshalAs(UnmanagedType.LPWStr)][In] string lpSrcStr,
        int cchSrc,
        [MarshalAs(UnmanagedType.LPArray)][Out] char[] lpDestStr,
        int cchDest
    );

    public static string MapString(string source, MapFlag flags, uint locale = LOCALE_USER_DEFAULT)
    {
      // Null and empty input both return an empty string without calling into Windows.
      if (string.IsNullOrEmpty(source)) return string.Empty;

      // Six output characters are allowed for each input character, capped at Int32.MaxValue,
      // because a mapping can produce more characters than it reads.
      var buffer = new char[Math.Min(source.Length * 6L, Int32.MaxValue)];
      var size = 0;
      try
      {
        // LCMapString returns the number of characters written, and zero when it fails.
        size = LCMapString(locale, (uint)flags, source, source.Length, buffer, buffer.Length);
      }
      catch (Exception ex)
      {
        // A marshalling exception also comes out as a Win32Exception, so the caller only ever
        // sees that type, and it carries the real exception as its cause.
        throw new Win32Exception(ex.Message, ex);
      }
      if (size == 0)
      {
        // The error is read here because SetLastError = true stores the native error code for this
        // call.
        throw new Win32Exception(Marshal.GetLastWin32Error());
      }
      // Only the first size characters are joined with an empty separator; the rest of the buffer
      // is unused padding.
      return String.Join(string.Empty, buffer.Take(size));
    }
  }
}
