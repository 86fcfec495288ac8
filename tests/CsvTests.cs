/*
 * Checks the CSV table against files in a fresh temporary folder for each test instance, and
 * Dispose deletes that folder with its contents. The tests cover reading with a chosen separator
 * and encoding, writing CSV and HTML, and one-based row and column editing. Table loads rows
 * straight into 一覧.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using nordeTra;
using Produire;
using Xunit;

public class CsvTests : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "csv-tests-" + Guid.NewGuid().ToString("N"));

    public CsvTests() { Directory.CreateDirectory(folder); }

    public void Dispose() { Directory.Delete(folder, true); }

    static CSVパーサ Table(params string[][] rows)
    {
        var table = new CSVパーサ();
        table.一覧 = rows;
        return table;
    }

    [Fact]
    public void ReadsQuotedFieldsWithSeparatorsQuotesAndLineBreaksInTheGivenEncoding()
    {
        string file = Path.Combine(folder, "in.csv");
        // The quoted field keeps its separator, the doubled quote becomes one quote, and the CRLF
        // inside quotes stays in the cell. Unquoted spaces stay, the trailing separator gives an
        // empty last field, and the old row is replaced.
        File.WriteAllText(file, "名前;メモ\r\n\"佐藤; 花子\";\"a\"\"b\r\nc\"\r\n x ;\r\n", Encoding.Unicode);
        var table = Table(new[] { "old" });
        table.読み込む(file, ";", Encoding.Unicode);
        Assert.Equal(new[] { new[] { "名前", "メモ" }, new[] { "佐藤; 花子", "a\"b\r\nc" }, new[] { " x ", "" } }, table.一覧);

        // Without a separator or encoding, reading splits on commas, reads UTF-8 without a byte
        // order mark and ends a row at a bare LF.
        File.WriteAllText(file, "ü,1\n", new UTF8Encoding(false));
        table.読み込む(file);
        Assert.Equal(new[] { new[] { "ü", "1" } }, table.一覧);
    }

    [Fact]
    public void ReadingAMissingFileRaisesFileNotFoundAndKeepsTheTable()
    {
        string file = Path.Combine(folder, "missing.csv");
        var table = Table(new[] { "kept" });
        var error = Assert.Throws<ProduireInternalException>(() => table.読み込む(file));
        Assert.Contains(PErrors.file_NotFound.ToString(), error.Message);
        Assert.Contains(file, error.Message);
        Assert.Equal(new[] { new[] { "kept" } }, table.一覧);
    }

    [Fact]
    public void WritesQuotedCsvWithCrlfPaddedToTheWidestRow()
    {
        var table = Table(new[] { "a,b", "say \"hi\"", "x\ny" }, new[] { "plain" });
        // Fields with a comma, quote or line break are quoted and the inner LF becomes CRLF. The
        // one-field row is padded with two empty fields to a width of three.
        string expected = "\"a,b\",\"say \"\"hi\"\"\",\"x\r\ny\"\r\nplain,,\r\n";
        Assert.Equal(expected, table.取得());

        string file = Path.Combine(folder, "out.csv");
        table.保存(file);
        byte[] bytes = File.ReadAllBytes(file);
        Assert.Equal(expected, new UTF8Encoding(false).GetString(bytes));
        // The saved file is UTF-8 with no byte order mark, which would begin with 0xEF.
        Assert.NotEqual(0xEF, bytes[0]);
    }

    [Fact]
    public void WithoutAlignmentRowsKeepTheirWidth()
    {
        var table = Table(new[] { "a", "b" }, new[] { "c" });
        table.列揃え = false;
        Assert.Equal("a|b\r\nc\r\n", table.取得("|"));
        // Row numbers are one-based, so row 2 is the one-field row c.
        Assert.Single(table.行一覧を取得(2));
    }

    [Fact]
    public void WritesAnHtmlTableWithHeadersCaptionAndEncodedText()
    {
        var table = Table(new[] { "", "<col>" }, new[] { "row & 1", "a\nb" }, new[] { "row 2" });
        // The first row becomes header cells with scope col and each body row's first cell becomes
        // a row header. Text is HTML-encoded, LF becomes <br>, and the short row gets an empty
        // cell.
        string html = table.HTML形式で取得("Caption");
        Assert.Equal(
            "<table>\r\n<caption>Caption</caption>\r\n<thead>\r\n<tr>\r\n<th scope=\"col\"></th>\r\n<th scope=\"col\">&lt;col&gt;</th>\r\n</tr>\r\n</thead>\r\n<tbody>\r\n" +
            "<tr>\r\n<th scope=\"row\">row &amp; 1</th>\r\n<td>a<br>b</td>\r\n</tr>\r\n" +
            "<tr>\r\n<th scope=\"row\">row 2</th>\r\n<td></td>\r\n</tr>\r\n</tbody>\r\n</table>\r\n", html);

        string file = Path.Combine(folder, "out.html");
        table.HTML形式で保存(file);
        Assert.Equal(table.HTML形式で取得("", false), File.ReadAllText(file));
        Assert.DoesNotContain("<th", File.ReadAllText(file));
    }

    [Fact]
    public void AOneRowTableNeverGetsHeaders()
    {
        string html = Table(new[] { "ü", "b" }).HTML形式で取得("", true);
        Assert.DoesNotContain("<th", html);
        Assert.DoesNotContain("thead", html);
        // Decoding first lets the check pass whether ü is written as itself or as an entity.
        Assert.Contains("<td>ü</td>", WebUtility.HtmlDecode(html));
    }

    [Fact]
    public void RowsAndCellsAreEdited()
    {
        var table = new CSVパーサ();
        table.行を加える("a");
        table.行を一括追加(new[] { "d", "e" });
        table.行を挿入(2, "b");
        table.行を一括挿入(3, new[] { "c1", "c2" });
        Assert.Equal(6, table.行数);

        // The row edits the table's own first row, so its changes show in 行一覧を取得. Traced, a0 a a2
        // a3 a4 puts a2 at column 3 until column 1 is removed.
        データ行 row = table.行取得(1);
        row.加える("a2");
        row.加える(new[] { "a4" });
        row.挿入(3, "a3");
        row.挿入(1, new[] { "a0" });
        Assert.Equal("a2", (string)row.列取得(3));
        row.消す(1);
        Assert.Equal(new object[] { "a", "a2", "a3", "a4" }, table.行一覧を取得(1));
        Assert.Equal(new object[] { "a", "b", "c1", "c2", "d", "e" }, table.列一覧を取得(1));
        Assert.Equal(4, table.最大列数);

        table.消す(2);
        Assert.Equal("c1", table.一覧[1][0]);
        row.内容をすべて消す();
        Assert.Equal(0, row.列数);
        table.内容をすべて消す();
        Assert.Equal(0, table.行数);
    }

    [Fact]
    public void InsertingPadsPastTheEndAndRejectsRowsBelowOne()
    {
        var table = Table(new[] { "a" }, new[] { "b" });
        Assert.Throws<ProduireException>(() => table.行を挿入(0, "x"));
        // Inserting past the end fills the gap with empty rows, so e lands at row 5 after two
        // blanks and g at row 7 after one.
        table.行を挿入(5, "e");
        table.行を一括挿入(7, new[] { "g" });
        Assert.Equal(new[] { "a", "b", "", "", "e", "", "g" }, Array.ConvertAll(table.一覧, r => r.Length == 0 ? "" : r[0]));

        データ行 row = table.行取得(1);
        row.挿入(4, "d");
        Assert.Equal(new[] { "a", "", "", "d" }, row.一覧);
    }

    [Fact]
    public void SettingTheMaximumColumnCountPadsOrCutsEveryRow()
    {
        var table = Table(new[] { "a", "b", "c" }, new[] { "d" });
        table.最大列数 = 2;
        Assert.Equal(new[] { new[] { "a", "b" }, new[] { "d", "" } }, table.一覧);
    }
}
