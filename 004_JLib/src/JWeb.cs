/*
 * Provides static helpers that render a DataTable as an HTML table, fetch pages and files over
 * HTTP, split simple HTML table markup into string arrays, and write a slideshow page. The table
 * renderer can add sort links, which carry the sort key as a JWDTSortBy query value and pass it
 * back to DataTable.Select. It can also add per-row HTML with %Column% placeholders and a header
 * that stays fixed while a named div scrolls. The shorter overloads fill in empty defaults, and
 * every call ends up in the full overload.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace JLib
{
    public class JWeb
    {
        
        /// <summary>
        /// Formats every DateTime cell rendered by DataTable2HTMLTable. The field is public and
        /// static, so a change affects all later calls.
        /// </summary>
        public static string dateformat = "yyyy-MM-dd HH:mm:ss";
        // parameters for sortable table
        public static string DataTable2HTMLTable(DataTable dt, string sortableURL, string tableAttrib, string headerHeadHTML, string rowHeadHTML, int maxChar)
        {
            return DataTable2HTMLTable(dt, sortableURL, tableAttrib, headerHeadHTML, rowHeadHTML, maxChar,new string[0],"");
        }

        public static string DataTable2HTMLTable(DataTable dt, string sortableURL, string tableAttrib, string headerHeadHTML, string rowHeadHTML, int maxChar, string[] hideColName, string lastColHeadHTML)
        {
            // Passes no column widths, no extra width and no fixed-header div, so the plain header
            // row is used.
            return DataTable2HTMLTable(dt, sortableURL, tableAttrib, headerHeadHTML, rowHeadHTML, maxChar,hideColName,lastColHeadHTML, new int[0],0,"");
        }

        public static string DataTable2HTMLTable(DataTable dt, string sortableURL, string tableAttrib, string headerHeadHTML, string rowHeadHTML, int maxChar, string[] hideColName, string lastColHeadHTML, int[] colWidth,int addWidth,string fixedHeaderWhenDivIdScrolls)
        {
            // A negative maxChar turns off truncation of cell text.
            if (maxChar < 0)
                maxChar = Int32.MaxValue;
            // This width sizes both absolutely positioned divs in fixed-header mode. For example,
            // widths {100,50} with addWidth 20 give 170px.
            int totalWidth=colWidth.Sum()+addWidth;
            bool hasWidth = colWidth.Length > 0;
            bool hasFixHeader = fixedHeaderWhenDivIdScrolls != "";
            StringBuilder html = new StringBuilder();
            // The script moves the header div (JWebTblHead) down by the scrolled div's scrollTop,
            // so the header stays in view. The body table sits 20px lower, leaving room for the
            // header.
            if (hasFixHeader)
            {
                html.Append( "<script type=\"text/javascript\">\r\nwindow.onload = function() {\r\n" +
                    "\tdocument.getElementById('" + fixedHeaderWhenDivIdScrolls + "').onscroll = function() {\r\n" +
                        "\t\tdocument.getElementById('JWebTblHead').style.top=document.getElementById('" + fixedHeaderWhenDivIdScrolls + "').scrollTop+\"px\";\r\n" +
                    "\t}\r\n}\r\n</script>\r\n" +
                    "<div style=\"position:absolute; top:20px;width:" + totalWidth.ToString() + "px;background-color:#FFFFFF\">\r\n" +
                    "<table " + tableAttrib + ">\r\n");

            }
            else
            {
                html.Append("<table " + tableAttrib + ">\r\n");
            }

            string sortby = "";
            string sortbycol = "";
            string sortdir = "";
            if (sortableURL != "")
            {

                // The sort key looks like "[Name] asc". Everything between the first "[" and "]"
                // is taken as the column, and the word after the last space is taken as the
                // direction. The key is then removed, so each header link can append its own key
                // without repeating it.
                var parQS = HttpUtility.ParseQueryString(sortableURL);
               
                if (parQS["JWDTSortBy"] != null) {
                    sortby = HttpUtility.UrlDecode(parQS["JWDTSortBy"]);
                    sortbycol = sortby.Substring(1, sortby.IndexOf("]")-1);
                    sortdir = sortby.Substring(sortby.LastIndexOf(" ") + 1);
                    parQS.Remove("JWDTSortBy");
                    sortableURL = HttpUtility.UrlDecode(parQS.ToString());
                }               

            }

                // Records each %Column% placeholder that actually appears in rowHeadHTML, along
                // with its column ordinal, so that each row replaces only those placeholders.
                List<KeyValuePair<string, int>> pairs = new List<KeyValuePair<string, int>>(); //rowheadname,ordinal
                foreach (DataColumn cc in dt.Columns)
                {
                    if (rowHeadHTML.IndexOf("%" + cc.ColumnName + "%") >= 0)
                    {
                        pairs.Add(new KeyValuePair<string, int>("%" + cc.ColumnName + "%", cc.Ordinal));
                    }
                }



                // Hidden columns are left out of both the header and the cells, but they can still
                // feed rowHeadHTML placeholders.
                List<DataColumn> showColName = new List<DataColumn>();
                foreach (DataColumn cc in dt.Columns)
                {
                    if (!hideColName.Contains(cc.ColumnName))
                    {

                        showColName.Add(cc);

                    }
                }
                StringBuilder headerRow = new StringBuilder();

                // In fixed-header mode the header row goes into its own div and table. That block
                // is appended after the body table, not before it.
                if (hasFixHeader)
                {
                    headerRow.Append("<div id=\"JWebTblHead\" style=\"position:absolute; top:0px;width:" + totalWidth.ToString() + "px;background-color:#FFFFFF\">\r\n" +
                        "<table " + tableAttrib + "><tr>");
                }
                else
                {
                    headerRow.Append("<tr>");
                }


                if (headerHeadHTML != "")
                {
                    headerRow.Append(headerHeadHTML);

                }

                if (sortableURL != "")
                {
                    foreach (DataColumn cc in showColName)
                    {
                        // lastColHeadHTML is inserted inside the opening th tag of the last
                        // visible column, so it has to be attribute text.
                        string thendhtml = cc == showColName[showColName.Count - 1] ? lastColHeadHTML : "";
                        // Widths are indexed by the column's ordinal in the DataTable, not by its
                        // visible position, so hidden columns still take up slots in colWidth.
                        if (hasWidth && cc.Ordinal < colWidth.Length)
                        {
                            thendhtml = thendhtml + " width=\"" + colWidth[cc.Ordinal].ToString() + "\"";
                        }
                        // A link toggles the direction only for the column already sorted
                        // ascending. Every other column links to ascending.
                        String sortasc = (cc.ColumnName == sortbycol && sortdir == "asc") ? " desc" : " asc";

                        headerRow.Append("<th" + thendhtml + "><a href=\"" + HttpUtility.HtmlAttributeEncode(sortableURL + "&JWDTSortBy=[" +
                                                cc.ColumnName + "]" + sortasc) + "\">" + HttpUtility.HtmlEncode(cc.ColumnName) + "</a></th>");
                    }

                }
                else
                {
                    foreach (DataColumn cc in showColName)
                    {
                        string thendhtml = cc == showColName[showColName.Count - 1] ? lastColHeadHTML : "";
                        headerRow.Append("<th" + thendhtml + ">" + HttpUtility.HtmlEncode(cc.ColumnName) + "</th>");
                    }

                }


                headerRow.Append("</tr>\r\n");



                if (hasFixHeader)
                {
                    headerRow.Append("</table>\r\n</div>\r\n");
                }
                else
                {
                    html.Append(headerRow);
                }


                // Passes the sort key straight to DataTable.Select as its sort expression. An
                // empty key keeps the table's own row order.
                foreach (DataRow dr in dt.Select(null, sortby))
                {
                    html.Append("<tr>");

                    if (rowHeadHTML != "")
                    {
                        string htmlhead = rowHeadHTML;
                        if (pairs.Count > 0)
                        {
                            foreach (KeyValuePair<string, int> pair in pairs)
                            {
                                // Placeholder values are attribute-encoded, so rowHeadHTML can use
                                // them inside attributes, such as a link in an anchor.
                                htmlhead = htmlhead.Replace(pair.Key, HttpUtility.HtmlAttributeEncode(dr[pair.Value].ToString()));
                            }
                        }

                        html.Append(htmlhead);

                    }

                    foreach (DataColumn cc in showColName)
                    {
                        // Non-null DateTime values use dateformat. Every other value, including
                        // DBNull, uses ToString.
                        string td = (cc.DataType == typeof(DateTime) && dr[cc] != DBNull.Value) ? ((DateTime)dr[cc]).ToString(dateformat) : dr[cc].ToString();
                        if (hasWidth && cc.Ordinal < colWidth.Length)
                        {
                            html.Append("<td width=\"" + colWidth[cc.Ordinal].ToString() + "\">");
                        }
                        else
                        {
                            html.Append("<td>");
                        }

                        // Long text is cut and the full value is kept as a tooltip. With maxChar
                        // 5, "abcdefgh" shows "abcde..." and its title holds the whole string.
                        if (td.Length > maxChar)
                        {
                            html.Append("<a title=\"" + HttpUtility.HtmlAttributeEncode(td) + "\">" + HttpUtility.HtmlEncode(td.Substring(0, maxChar)) + "...</a></td>");
                        }
                        else
                        {
                            html.Append(HttpUtility.HtmlEncode(td) + "</td>");

                        }


                    }
                    html.Append("</tr>\r\n");
                }


                html.Append("</table>\r\n");

            // Closes the body's positioned div, then emits the header div, which the script
            // positions over the top.
            if (hasFixHeader)
            {
                html.Append("</div>\r\n");
                html.Append(headerRow);
            }


            return html.ToString(); 



        }


        public static string GetWebPage(string strURL)
        {
            return GetWebPage(strURL, "utf-8");
        }

        public static string GetWebPage(string strURL, string encodingStr)
        {
            
            // The default timeout is 100 seconds.
            return GetWebPage(strURL, encodingStr, 100);

        }

        public static string GetWebPage(string strURL, string encodingStr, int timeoutSec)
        {

            WebRequest request = WebRequest.Create(strURL);
            // WebRequest.Timeout is in milliseconds.
            request.Timeout = timeoutSec * 1000;
            WebResponse response = request.GetResponse();
            Stream dataStream = response.GetResponseStream();
            // The body is decoded with the given encoding name, whatever charset the response
            // declares.
            Encoding encode = System.Text.Encoding.GetEncoding(encodingStr);


            StreamReader reader = new StreamReader(dataStream, encode);
            string strWebPageContent = reader.ReadToEnd();
            reader.Close();
            response.Close();
            return strWebPageContent;
        }

        public static int GetWebFile(string strURL, string destFileName)
        {


            WebClient wc = new WebClient();
            // DownloadFile overwrites destFileName and throws if the download fails.
            wc.DownloadFile(strURL, destFileName);

            // Returns 0 when the destination file exists after the download, and -1 otherwise.
            return File.Exists(destFileName) ? 0 : -1;
        }

        public static string[] htmlTblRow2StrArr(string tblRowStr)
        {
            string resStr = "";
            // Element 0 is the text before the first cell and is skipped. Only td cells are read,
            // not th.
            string[] strtmp = Regex.Split(tblRowStr, @"<td");

            for (int i = 1; i < strtmp.Length; ++i)
            {

                string ss = "<td" + strtmp[i];
                ss = ss.Replace("&nbsp;", "");//replace &nbsp;
                // A separator is added for every cell segment, so a cell whose closing tag is not
                // found still takes up an empty slot.
                resStr += @"¤";


                int numStart = ss.IndexOf("<td");
                if (numStart > -1)
                {
                    // Cell text is everything between the end of the opening td tag and the next
                    // "</td>". Inner tags are kept as they are.
                    int start1 = ss.IndexOf('>', numStart);
                    if (start1 > -1)
                    {
                        int end1 = ss.IndexOf(@"</td>", start1);
                        if (end1 > -1)
                        {
                            resStr += ss.Substring(start1 + 1, end1 - start1 - 1);
                        }
                    }

                }


            }

            // Drops the leading separator. For example, "<tr><td a>1</td><td>2</td>" builds
            // "¤1¤2", which becomes ["1","2"]. With no cells, the result is a single empty string.
            if (resStr.Length > 0)
            {
                resStr = resStr.Substring(1);
            }
            return resStr.Split('¤');

        }


        public static string[][] htmlTbl2StrArr(string htmlTblStr)
        {

            string[] strtmp = Regex.Split(htmlTblStr, "</tr>");

            // The part after the last "</tr>" is dropped, so "<tr>..</tr><tr>..</tr></table>"
            // gives two rows. Markup with no "</tr>" gives none.
            int rows = strtmp.Length - 1;
            string[][] tblStrArr = new string[rows][];
            for (int i = 0; i < rows; i++)
            {


                tblStrArr[i] = htmlTblRow2StrArr(strtmp[i]);


            }

            return tblStrArr;

        }

        public static void writeAnimHtml(List<string> imgFnlst, string outFldr, string outName="anim.htm", double frameRate=4.0)
        {
            // Writes nothing when the image list is empty.
            if (imgFnlst.Count > 0)
            {
                //create html page
                string htmltext = "<html><head><script src=\"jWebVideo.js\"></script></head>\r\n"
                    + "<body>\r\n"
                    + "<div style=\"text-align: center;\">\r\n"
                    + "<div><img name=\"slide\" id=\"imgSlideshow2\" src=\"\"/></div>\r\n"
                    + "<div id=\"Div1\"><a href=\"#\" id=\"A1\" onclick=\"return wv2.previousImage()\">Prev</a>&nbsp;"
                                + "<a href=\"#\" id=\"A2\" onclick=\"return wv2.setTimer()\">Play/Pause</a>&nbsp;"
                                + "<a href=\"#\" id=\"A3\" onclick=\"return wv2.nextImage()\">Next</a></div>\r\n"
                    + "</div>\r\n"
                    +"<script>var wv2 = new jWebVideo(\"imgSlideshow2\", [\"" + string.Join("\",\"", imgFnlst.ToArray()) +
                        "\"], true, " + Convert.ToInt32(1000/frameRate).ToString() + ");</script>\r\n"
                    + "</body>\r\n</html>";
                // The page loads jWebVideo.js by a relative path, so the script is written into
                // the same folder next.
                File.WriteAllText(Path.Combine(outFldr, outName), htmltext);

                //also create or overwrite js file
                string jstxt = "//stackoverflow.com/questions/35331330/javascript-slideshow-with-play-pause-and-next-prev-button\r\n" +
                    "function jWebVideo(divId, imgArr, playOnInit, pace) {\r\n" +
                    "	this.divId = divId;\r\n" +
                    "	this.nImg = imgArr.length;\r\n" +
                    "	this.imgNo = 0;\r\n" +
                    "	this.timer = null;\r\n" +
                    "	this.imgs = [];\r\n" +
                    "	this.pace = pace ? pace:400;\r\n" +
                    "	//stackoverflow.com/questions/3646036/javascript-preloading-images\r\n" +
                    "	for (var i = 0; i < this.nImg; i++) {\r\n" +
                    "		this.imgs[i] = new Image();\r\n" +
                    "		this.imgs[i].src = imgArr[i];\r\n" +
                    "	}\r\n" +
                    "	document.getElementById(this.divId).src = this.imgs[0].src;\r\n" +
                    "	if (playOnInit) this.setTimer();\r\n" +
                    "}\r\n" +
                    "\r\n" +
                    "jWebVideo.prototype.slide = function() {\r\n" +
                    "	//alert(this);\r\n" +
                    "	this.imgNo = (this.imgNo + 1) % this.imgs.length;\r\n" +
                    "	console.log(this.imgNo);\r\n" +
                    "	document.getElementById(this.divId).src = this.imgs[this.imgNo].src;\r\n" +
                    "}\r\n" +
                    "\r\n" +
                    "jWebVideo.prototype.setTimer = function() {\r\n" +
                    "	if (this.timer) {\r\n" +
                    "		clearInterval(this.timer);\r\n" +
                    "		this.timer = null;\r\n" +
                    "	} else {\r\n" +
                    "		this.timer = setInterval(this.slide.bind(this), this.pace);\r\n" +
                    "	}\r\n" +
                    "	return false;\r\n" +
                    "}\r\n" +
                    "\r\n" +
                    "jWebVideo.prototype.previousImage = function() {\r\n" +
                    "	--this.imgNo;\r\n" +
                    "	if (this.imgNo < 0) {\r\n" +
                    "		this.imgNo = this.nImg - 1;\r\n" +
                    "	}\r\n" +
                    "	document.getElementById(this.divId).src = this.imgs[this.imgNo].src;\r\n" +
                    "	return false;\r\n" +
                    "}\r\n" +
                    "\r\n" +
                    "jWebVideo.prototype.nextImage = function() {\r\n" +
                    "	++this.imgNo;\r\n" +
                    "	if (this.imgNo > (this.nImg - 1)) {\r\n" +
                    "		this.imgNo = 0;\r\n" +
                    "	}\r\n" +
                    "	document.getElementById(this.divId).src = this.imgs[this.imgNo].src;\r\n" +
                    "	return false;\r\n" +
                    "}";
                // Overwrites any jWebVideo.js already in the folder on each call.
                File.WriteAllText(Path.Combine(outFldr, @"jWebVideo.js"), jstxt);

            }
        }


    }
}
