/*
 * Holds a table of strings for Produire scripts: a CSVパーサ keeps a list of データ行 rows, and each row
 * keeps a list of データ列 cells that wrap one string. 読み込む fills the table from a delimited file
 * through TextFieldParser. 取得 and HTML形式で取得 turn the table back into CSV text with quoting, or
 * into an HTML table, and the save methods write that text to a file. When column alignment is on,
 * output first pads or trims every stored row to the widest row's cell count, so the table itself
 * changes. Script-facing row and column numbers are 1-based and are turned into 0-based list
 * indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Microsoft.VisualBasic.FileIO;
using System.Text.RegularExpressions;

using Produire;

namespace nordeTra {


    /// <summary>
    /// One cell of a row; every conversion and accessor reads or writes the single wrapped string.
    /// </summary>
    public class データ列 : Produire.IProduireClass {
        private string _content;
        
        //コンストラクタ
        public データ列() {
            this._content = "";
        }

        public データ列(string content) {
            this._content = content;
        }


        //暗黙的キャスト
        public static implicit operator string(データ列 データ列) { return データ列._content; }
        /// <summary>
        /// Lets a cell be used where a string array is expected, as a one-element array holding its
        /// content.
        /// </summary>
        public static implicit operator string[](データ列 データ列) { return new string[] { データ列._content }; }


        //toString
        public override string ToString() {
            return this._content;
        }



        public string content {
            get { return this._content; }
            set { this._content = value; }
        }

        public string 内容  {
            get { return this.content; }
            set { this.content = value; }
        }

        public string this[int i] {
            get { return this._content; }
            set { this._content = value; }
        }

    }



    /// <summary>
    /// One row of the table, stored as an ordered list of cells.
    /// </summary>
    public class データ行 : Produire.IProduireClass {
        private List<データ列> _list;

        //コンストラクタ
        public データ行() {
            this._list = new List<データ列>();
        }

        public データ行(string data) {
            this._list = new List<データ列>();
            
            // An empty string gives a row with no cells, not a row with one empty cell, so 行を加える
            // with its default makes a zero-width row.
            if (data != "") this.Add(data);
        }

        public データ行(string[] data) {
            this._list = new List<データ列>();

            this.Add(data);
        }


        // 指定した要素を取得する
        [Produire.動詞("取得")]
        public データ列 列取得([Produire.自分序数詞("列","を")]int 列番号) {
            // 列番号 is 1-based, so 1 reads index 0; 0 or a number past the last cell makes List
            // throw ArgumentOutOfRangeException.
            return this._list[列番号 - 1];
        }


        /// <summary>
        /// List末尾への要素の追加
        /// </summary>
        public void Add(string data = "") {
            this._list.Add(new データ列(data));
        }

        public void Add(string[] data) {
            foreach (string v in data) this.Add(v);
        }


        /// <summary>
        /// List被添字数改めIndex指定による要素の挿入
        /// </summary>
        public void Insert(int num, string data = "") {

            // Pads with empty cells so List.Insert never gets an index past Count; with 2 cells
            // and num 4, cells are added at 2 and 3, the new cell goes in at 4, and the row ends
            // with 5 cells.
            if (num > this._list.Count) {     //空欄埋め
                for (int i = this._list.Count; i < num; i++) {
                    this._list.Add(new データ列());
                }
            }

            this._list.Insert(num, new データ列(data));
        }

        public void Insert(int num, string[] data) {
            // Each element goes one position further on, so the array keeps its order inside the
            // row.
            for (int i = 0; i < data.Length; i++) {
                this.Insert(num + i, data[i]);
            }
        }


        //追加
        [Produire.動詞(new string[] { "加える", "追加" })]
        [Produire.自分へ]
        public void 加える( [Produire.を][Produire.省略("")]string データ = "") {
            this.Add(データ);
        }

        //一括追加
        [Produire.動詞(new string[] { "加える", "追加" })]
        [Produire.自分へ]
        public void 加える([Produire.を]string[] データ)
        {
            this.Add(データ);
        }

        //挿入
        [Produire.動詞(new string[] { "挿入"})]
        public void 挿入([Produire.自分序数詞("列","へ")]int 列番号,  [Produire.を][Produire.省略("")]string データ = "") {
            // Turns the script's 1-based column number into the 0-based index that Insert expects.
            this.Insert(列番号 - 1, データ);
        }

        //一括挿入
        [Produire.動詞(new string[] { "挿入" })]
        public void 挿入([Produire.自分序数詞("列", "へ")]int 列番号, [Produire.を]string[] データ) {
            this.Insert(列番号 - 1, データ);
        }


        // すべてクリア
        public void AllClear() {
            this._list.Clear();
        }

        // 指定行削除
        public void RemoveAt(int num) {
            this._list.RemoveAt(num);
        }


        //すべて消す
        [Produire.補語("内容を")]
        [Produire.動詞(new string[] { "すべて消す", "クリア" })]
        [Produire.自分から]
        public void 内容をすべて消す() {
            this.AllClear();
        }

        //消す
        [Produire.動詞(new string[] { "消す", "削除" })]
        public void 消す([Produire.自分序数詞("列","を")]int 列番号) {
            this.RemoveAt(列番号 - 1);
        }


        //暗黙的キャスト
        public static implicit operator string[](データ行 データ行) { return データ行.list; }
        /// <summary>
        /// The string array from list is reused here; a string[] can be returned as object[]
        /// through array covariance.
        /// </summary>
        public static implicit operator object[](データ行 データ行) { return データ行.list; }



        //インデクサ
        public string this[int i] {
            // The cell is turned into its string by データ列's implicit operator.
            get { return this._list[i]; }
            set { this._list[i].content = value; }
        }

        /// <summary>
        /// The getter builds a new array on each call, so changing that array does not change the
        /// row.
        /// </summary>
        public string[] list {
            get {
                List<string> return_value = new List<string>();

                foreach (データ列 value in this._list) {
                    return_value.Add(value);
                }

                return return_value.ToArray();
            }
            set {
                // The setter appends to the cells already present instead of replacing them.
                foreach (string v in value) this._list.Add(new データ列(v));
            }
        }

        public string[] 一覧 {
            get { return this.list; }
            set { this.list = value; }
        }


        public int Count {  //被添字数
            get { return this._list.Count; }
        }

        public int 列数 {
            get { return this.Count; }
        }

    }




    public class CSVパーサ : Produire.IProduireClass {

        private List<データ行> _table;
        /// <summary>
        /// Defaults to true; 取得 and HTML形式で取得 read it to decide whether rows get aligned before
        /// output.
        /// </summary>
        private bool _columnAlignment;

        //コンストラクタ
        public CSVパーサ() {
            this._table = new List<データ行>();
            this._columnAlignment = true;
        }

        //ファイルから読み込む
        [Produire.動詞(new string[] { "読み込む" })]
        [Produire.自分で]
        public void 読み込む([Produire.から]string filename, [Produire.助詞("にて")][Produire.省略(",")]string separator = ",", [Produire.として][Produire.省略(null)]System.Text.Encoding encode = null) {

            // With no encoding given, reading uses UTF-8.
            encode = encode ?? System.Text.Encoding.UTF8;

            if (!System.IO.File.Exists(filename)) {
                // The missing file is reported as a Produire error before TextFieldParser tries to
                // open it.
                throw new Produire.ProduireInternalException(Produire.PErrors.file_NotFound, filename);
            }


            using (TextFieldParser parser = new TextFieldParser(filename, encode)) {

                // フィールドの形式を区切り文字形式に設定
                parser.TextFieldType = FieldType.Delimited;
                // フィールドの区切り文字を指定する
                parser.Delimiters = new string[] { separator };

                // フィールドが"で囲まれているか
                parser.HasFieldsEnclosedInQuotes = true;
                // 各フィールドの前後のスペースは削除しない
                parser.TrimWhiteSpace = false;

                // Existing rows are dropped only after the parser has been created, so a read
                // replaces the table rather than adding to it.
                this._table.Clear();

                // データの最後まで繰り返し
                while (!parser.EndOfData) {

                    // Each parsed record becomes one row; quoted fields arrive already unquoted
                    // and untrimmed.
                    this._table.Add(new データ行(parser.ReadFields()));

                }

            }

        }


        //一覧を得る
        [Produire.補語("文字列で")]
        [Produire.動詞(new string[] { "取得" })]
        [Produire.自分から]
        public string  取得([Produire.助詞("にて")][Produire.省略(",")]string separator = ",") {

            if (this._columnAlignment) {     //列揃え
                // Assigning the getter's value to the setter pads every shorter row with empty
                // cells up to the widest row, for example rows of 3 and 1 cells both end with 3;
                // the stored table keeps this change.
                this.maxColCount = this.maxColCount;    //set
            }


            var sb = new StringBuilder();

            foreach(データ行 dt in this._table) {
                for (int i = 0; i < dt.Count; i++) {

                    // Every line-break form is first made CRLF, so the quoting check below only
                    // has to look for one form.
                    string value = Regex.Replace(dt[i].ToString(), "\r\n|\r|\n", "\r\n");

                    // A value is quoted when it holds a line break, the separator or a double
                    // quote, and inner quotes are doubled, so a"b is written as "a""b". With an
                    // empty separator Contains is always true, so every value is quoted.
                    if (value.Contains("\r\n") || value.Contains(separator) || value.Contains("\"")) {
                        value = value.Replace("\"", "\"\"");
                        sb.Append("\"");
                        sb.Append(value);
                        sb.Append("\"");
                    }
                    else {
                        sb.Append(value);
                    }
                    
                    sb.Append(separator);
                }

                // Drops the separator added after the last cell; a row with no cells becomes just
                // CRLF.
                if (dt.Count > 0) sb.Remove(sb.Length - separator.Length, separator.Length);
                sb.Append("\r\n");
            }

            return sb.ToString();
        }


        [Produire.補語("HTML形式で")]
        [Produire.動詞(new string[] { "取得" })]
        [Produire.自分から]
        public string HTML形式で取得([Produire.助詞("にて")][Produire.省略("")]string caption = "", [Produire.として][Produire.省略(true)]bool use_top_header = true) {

            // A one-row table is never given a header, even when one is asked for.
            if (this._table.Count == 1) {  //このケースでは常に false
                use_top_header = false;
            }


            if (use_top_header == true) {   //トップ行をヘッダにする
                // Header mode aligns columns even when 列揃え is false, so the th and td cells line
                // up across rows.
                this.maxColCount = this.maxColCount;
            }
            else if (this._columnAlignment) {     //列揃え
                this.maxColCount = this.maxColCount;    //set
            }


            var sb = new StringBuilder();


            sb.Append("<table>\n");
            if (caption != "") {
                sb.Append("<caption>" + caption + "</caption>\n");
            }

            // The thead and tbody tags are opened and closed inside this loop, based on the row
            // index.
            for (int idx = 0; idx < this._table.Count; idx++) {

                データ行 dt = this._table[idx];


                if(use_top_header == true && idx == 0) {
                    sb.Append("<thead>\n");
                }

                sb.Append("<tr>\n");
                for (int  i=0; i<dt.Count; i++) {

                    // HTML-encodes before swapping line breaks for <br>, so the inserted tags are
                    // not escaped.
                    string value = Regex.Replace(System.Net.WebUtility.HtmlEncode(dt[i].ToString()), "\r\n|\r|\n", "<br>");

                    // In header mode the first row's cells become column headers, and the first
                    // cell of each later row becomes a row header.
                    if (use_top_header == true) {
                        if (idx == 0) {
                            sb.Append("<th scope=\"col\">" + value + "</th>\n");
                        }
                        else if (i == 0) {
                            sb.Append("<th scope=\"row\">" + value + "</th>\n");
                        }
                        else {
                            sb.Append("<td>" + value + "</td>\n");
                        }
                    }
                    else {
                        sb.Append("<td>" + value + "</td>\n");
                    }
                }
                sb.Append("</tr>\n");

                if (use_top_header == true && idx == 0) {
                    sb.Append("</thead>\n");

                    sb.Append("<tbody>\n");
                }
                else if (use_top_header == true &&  (idx+1) == this._table.Count) {
                    sb.Append("</tbody>\n");
                }

            }


            sb.Append("</table>\n");

            // The built markup uses \n, which is turned into CRLF here, along with any line breaks
            // left in the output.
            return Regex.Replace(sb.ToString(), "\r\n|\r|\n", "\r\n");
        }

        //保存
        [Produire.動詞(new string[] { "保存", "書き出す" })]
        [Produire.自分を]
        public void 保存([Produire.へ]string filename, [Produire.助詞("にて")][Produire.省略(",")]string separator = ",", [Produire.として][Produire.省略(null)]System.Text.Encoding encode = null) {

            // With no encoding given, saving uses UTF-8 without a byte order mark; 取得 may also
            // align the stored rows.
            encode = encode ?? new System.Text.UTF8Encoding(false);  //BOMなしUTF-8

            File.WriteAllText(filename, this.取得(separator), encode);
        }

        //保存(HTML)
        [Produire.補語("HTML形式で")]
        [Produire.動詞(new string[] { "保存", "書き出す" })]
        [Produire.自分を]
        public void HTML形式で保存([Produire.へ]string filename, [Produire.助詞("にて")][Produire.省略("")]string caption = "", [Produire.として][Produire.省略(false)]bool use_top_header = false) {

            var encode = new System.Text.UTF8Encoding(false);  //BOMなしUTF-8

            // The default for use_top_header here is false, while HTML形式で取得 defaults to true.
            File.WriteAllText(filename, this.HTML形式で取得(caption, use_top_header), encode);
        }



        //-列指定系-

        //指定した列の一覧を得る
        [Produire.手順名(new string[] { "列一覧を", "取得" })]
        public object[] 列一覧を取得([Produire.自分序数詞("列","から")]int 列番号) {

            // The result has one entry per row, in row order.
            var object_list = new object[this._table.Count];

            for (int idx = 0; idx < this._table.Count; idx++) {
                // Reads through the row indexer, so a row shorter than 列番号 throws unless alignment
                // has already padded it.
                object_list[idx] = this._table[idx][列番号 - 1];
            }

            return object_list;
        }


        //-行指定系-

        // 指定した行の一覧を得る
        [Produire.手順名(new string[] { "行一覧を", "取得" })]
        public object[] 行一覧を取得([Produire.自分序数詞("行","から")]int 行番号) {

            // Uses データ行's implicit object[] conversion, which returns a new array of the row's
            // cell strings.
            return (object[])this._table[行番号 - 1];
        }

        //行を加える
        [Produire.補語("行を")]
        [Produire.動詞(new string[] { "加える", "追加" })]
        [Produire.自分へ]
        public データ行 行を加える([Produire.で][Produire.省略("")]string data = "") {
            // The row object is returned, so the caller can go on adding cells to the row that is
            // now in the table.
            var insert_data = new データ行(data);
            this._table.Add(insert_data);

            return insert_data;
        }

        //行を挿入
        [Produire.補語("行を")]
        [Produire.動詞(new string[] { "挿入" })]
        public データ行 行を挿入([Produire.自分序数詞("行","へ")]int 行番号, [Produire.で][Produire.省略("")]string data = "") {

            // Row numbers start at 1; 0 or less is reported as a Produire error before the table
            // is touched.
            if (行番号 <= 0) {
                throw new Produire.ProduireException("行番号は1以上の数値を指定してください。");
            }

            // Pads with empty rows so the new row lands at 行番号; with 1 row and 行番号 4, empty rows
            // are added at 1 and 2 and the new row goes in at index 3.
            if (this._table.Count < 行番号) {     //空欄埋め
                for (int i = this._table.Count; i < (行番号 - 1); i++) {
                    this._table.Insert(i, new データ行());
                }
            }

            var insert_data = new データ行(data);
            this._table.Insert(行番号-1, insert_data);

            return insert_data;
        }


        //一括追加
        [Produire.補語("行を")]
        [Produire.動詞(new string[] { "一括追加" })]
        [Produire.自分へ]
        public void 行を一括追加([Produire.で]string[] data) {
            for (int i = 0; i < data.Length; i++) {
                // Each string becomes its own row with one cell, or a row with no cells if the
                // string is empty.
                this._table.Add(new データ行(data[i]));
            }
        }

        //一括挿入
        [Produire.補語("行を")]
        [Produire.動詞(new string[] { "一括挿入" })]
        public void 行を一括挿入([Produire.自分序数詞("行","へ")]int 行番号, [Produire.で]string[] data) {

            // Pads the same way as 行を挿入 but has no lower-bound check, so 行番号 0 gives index -1 and
            // List.Insert throws.
            if (this._table.Count < 行番号) {     //空欄埋め
                for (int i = this._table.Count; i < (行番号 - 1); i++) {
                    this._table.Insert(i, new データ行());
                }
            }

            for (int i = 0; i < data.Length; i++) {
                // Rows are inserted at consecutive positions so they keep the array's order.
                this._table.Insert(行番号 - 1 + i, new データ行(data[i]));
            }
        }







        //取得
        [Produire.動詞(new string[] { "取得" })]
        public データ行 行取得([Produire.自分序数詞("行","を")] int 行番号) {
            // 行番号 is 1-based; the returned row is the stored object, so changes made to it show in
            // the table.
            return this._table[行番号 - 1];
        }



        //すべて消す
        [Produire.補語("内容を")]
        [Produire.動詞(new string[] { "すべて消す", "クリア" })]
        [Produire.自分から]
        public void 内容をすべて消す() {
            this._table.Clear();
        }

        //消す
        [Produire.動詞(new string[] { "消す", "削除" })]
        [Produire.自分から]
        public void 消す([Produire.序数詞("行","を")] int 行番号) {
            this._table.RemoveAt(行番号 - 1);
        }



        /// <summary>
        /// The getter gives a new jagged array of copied cell strings; the setter appends rows
        /// rather than replacing the table.
        /// </summary>
        public string[][] 一覧 {

            get {
                List<string[]> return_value = new List<string[]>();

                foreach (データ行 value in this._table) {
                    return_value.Add(value);
                }

                return return_value.ToArray();
            }
            set {
                foreach (string[] v in value) this._table.Add(new データ行(v));
            }
        }


        public int 行数 {
            get { return this._table.Count; }
        }

        public bool 列揃え {
            set {
                this._columnAlignment = value;
            }
            get {
                return this._columnAlignment;
            }
        }


        /// <summary>
        /// Reads as the cell count of the widest row, or 0 for an empty table; setting it forces
        /// every row to exactly that count.
        /// </summary>
        public int maxColCount {
            get {
                int maxCount = 0;

                foreach (データ行 dt in this._table) {
                    if (dt.Count > maxCount) maxCount = dt.Count;
                }

                return maxCount;
            }

            set {
                foreach (データ行 dt in this._table) {
                    // Surplus cells are removed from the end; with value 2, a 4-cell row loses its
                    // last two cells.
                    if (dt.Count > value) {   //最大より多い
                        for (int i = dt.Count; i > value; i--) {
                            dt.RemoveAt(dt.Count - 1);
                        }
                    }
                    else if (dt.Count < value) {    //最大より少ない
                        // Short rows get empty-string cells at the end; with value 2, a 1-cell row
                        // gains one.
                        for (int i = dt.Count; i < value; i++) {
                            dt.Add("");
                        }
                    }
                }
            }
        }

        public int 最大列数 {
            get { return this.maxColCount; }
            set { this.maxColCount = value; }
        }

    }




}
