/*
 * Packages an HTML document and the files it references into one directory. SaveSource rewrites
 * references in the shared document's Html to bare file names through
 * ReplaceImagesPathInFileAndGetOldPaths, which also collects absolute source paths into
 * SourceFilesNameList. It then copies or downloads each listed file with Copy and Download,
 * repeats the rewrite for url() references inside copied CSS files, and writes Message.htm. All
 * work happens in a sibling working directory that replaces the target directory at the end. Two
 * static helpers move style blocks into a separate CSS file and read a declared charset from a
 * file's head.
 */
using System;
using System.Text;
using System.Collections;
using System.Text.RegularExpressions;
using System.IO;
using System.Net;

namespace Common
{
    public class HTMLBuilder
    {
        /// <summary>
        /// Captures only the path after a background, src or href attribute and an optional quote,
        /// ending in .css, .jpg, .png, .gif or .swf and followed by a space, '&gt;' or a quote; the
        /// lookarounds keep the attribute and delimiters out of the match, so Value is usable
        /// directly as a path.
        /// </summary>
        public static Regex RegexForImgInHTML = new Regex(@"(?<=(background|src|href)[ ]*=[ ]*[""|']?)[\w.%:\\/ !$@#-/,_~]+(\.css|\.jpg|\.png|\.gif|\.swf)(?=[ |>|""|'])", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        /// <summary>
        /// Matches unquoted paths in inline background or background-image url(...) declarations,
        /// limited to the same extensions.
        /// </summary>
        public static Regex regexBackgroud = new Regex(@"(?<=background(-image)?:[ ]*url\()[\w.%:\\/ !$@#-/,_~]+(\.css|\.jpg|\.png|\.gif|\.swf)(?=\))", RegexOptions.Compiled | RegexOptions.IgnoreCase);        
        /// <summary>
        /// Takes what sits inside url(...) only when it consists of letters, digits, '.', ':', '/',
        /// ',' and '_'; quoted or hyphenated paths are not matched.
        /// </summary>
        public static Regex RegexForImgInCSS = new Regex(@"(?<=url\()[a-z0-9.:\/,_]*(?=\))", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        /// <summary>
        /// Singleline lets a block span lines and the lazy quantifiers stop at the first closing
        /// tag, so each style block is its own match with its contents in group 1.
        /// </summary>
        public static Regex RegexForStyleInHTML = new Regex(@"<style.*?>(.*?)</style>", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);

        private string ToFileName;
        private string ToDirName;
        public string TempDir;

        /// <summary>
        /// Shared document whose Html, SourceFilesNameList and NewFilesNameList SaveSource rewrites
        /// and extends in place; its LoadResources flag also governs remote files for every
        /// document passed to ReplaceImagesPathInFileAndGetOldPaths.
        /// </summary>
        private HtmlEditorDocument HtmlEditorDocument;
        bool DeleteScriptFromHtml;

        public HTMLBuilder(string to, HtmlEditorDocument htmlEditorDocument, bool deleteScriptFromHtml)
        {
            ToFileName =  "Message.htm";
            ToDirName = to;
            // Appending '_' gives the working directory, e.g. to = C:\out\msg yields C:\out\msg_,
            // which SaveSource later moves onto C:\out\msg.
            TempDir = ToDirName.Insert(ToDirName.Length, "_");
            HtmlEditorDocument = htmlEditorDocument;
            DeleteScriptFromHtml = deleteScriptFromHtml;
        }

        public void SaveSource()
        {
             try
             {
                 // Everything is written under TempDir first, so the existing target directory is
                 // left as it is until the final delete and move.
                 Directory.CreateDirectory(TempDir);

                 // Files referenced from inside CSS files are appended to SourceFilesNameList only
                 // at the end, after both index-based loops over that list have run.
                 ArrayList cssResources = new ArrayList();
                

                 int usedFileIndex, i, index;

                 try
                 {
                     // Attribute paths and inline background urls are both rewritten to bare names
                     // here, which fills SourceFilesNameList with the absolute paths that the loop
                     // below copies.
                     ReplaceImagesPathInFileAndGetOldPaths(RegexForImgInHTML, HtmlEditorDocument);
                     ReplaceImagesPathInFileAndGetOldPaths(regexBackgroud, HtmlEditorDocument);
                     for (i = 0; i < HtmlEditorDocument.SourceFilesNameList.Count; i++)
                     {
                         string fileName = HtmlEditorDocument.SourceFilesNameList[i].ToString();

                         string retFilName = Copy(fileName, Path.Combine(TempDir, Path.GetFileName(fileName)));
                         if (retFilName != null)
                         {
                             try
                             {
                                 // Any copied path containing ".css" is treated as a stylesheet;
                                 // its url() references resolve against the directory of its
                                 // original location, e.g. C:/site/css/main.css gives base
                                 // C:/site/css, and a path with no '/' makes Substring throw,
                                 // which the catch below reports.
                                 if (retFilName.IndexOf(".css") != -1)
                                 {
                                     index = fileName.LastIndexOf("/");
                                     fileName = fileName.Substring(0, index);
                                     HtmlEditorDocument cssEditorDocument = new HtmlEditorDocument();
                                     cssEditorDocument.BaseUrl = fileName;
                                     // The copy in TempDir is read rather than the source, so
                                     // downloaded stylesheets are handled the same way as local
                                     // ones.
                                     StreamReader sr = new StreamReader(retFilName);
                                     cssEditorDocument.Html = sr.ReadToEnd();
                                     sr.Close();
                                     ReplaceImagesPathInFileAndGetOldPaths(RegexForImgInCSS, cssEditorDocument);
                                     
                                     for (int j = 0; j < cssEditorDocument.SourceFilesNameList.Count; j++)
                                     {
                                         try
                                         {
                                             string cssResouce = cssEditorDocument.SourceFilesNameList[j].ToString();
                                             cssResources.Add(cssResouce);
                                             string retCssFile = Copy(cssResouce, Path.Combine(TempDir, Path.GetFileName(cssResouce)));
                                             if (retCssFile != null)
                                             {
                                                 index = retCssFile.LastIndexOf(Path.DirectorySeparatorChar);
                                                 // Dropping the character before the last separator
                                                 // removes the '_' of TempDir, so the recorded path
                                                 // points to where the file will be after the final
                                                 // move.
                                                 retCssFile = retCssFile.Remove(index - 1, 1);
                                                 this.HtmlEditorDocument.NewFilesNameList.Add(retCssFile);
                                             }
                                         }
                                         catch (System.Exception ex)
                                         {
                                             ExMgr.Alert(ex);
                                         }
                                     }
                                     // The rewritten CSS overwrites its copy in TempDir, encoded
                                     // with the stylesheet document's Charset.
                                     StreamWriter sw = new StreamWriter(Path.Combine(TempDir, Path.GetFileName(retFilName)), false, System.Text.Encoding.GetEncoding(cssEditorDocument.Charset));
                                     sw.Write(cssEditorDocument.Html);
                                     sw.Close();
                                 }
                             }
                             catch (System.Exception ex)
                             {
                                 ExMgr.Alert(ex);
                             }
                             index = retFilName.LastIndexOf(Path.DirectorySeparatorChar);
                             // Example: C:\out\msg_\a.png becomes C:\out\msg\a.png.
                             retFilName = retFilName.Remove(index - 1, 1);
                             this.HtmlEditorDocument.NewFilesNameList.Add(retFilName);
                         }
                     }
                     // Remembers where the list ends so that the next loop copies only the files
                     // the following pass adds.
                     usedFileIndex = HtmlEditorDocument.SourceFilesNameList.Count;
                     // Resolves url() references in the page's own Html, such as inline style
                     // blocks, and rewrites them to bare names.
                     ReplaceImagesPathInFileAndGetOldPaths(RegexForImgInCSS, HtmlEditorDocument);
                     // Starts at the first entry that this pass added.
                     for (i = usedFileIndex; i < HtmlEditorDocument.SourceFilesNameList.Count; i++)
                     {
                         string fileName = HtmlEditorDocument.SourceFilesNameList[i].ToString();
                         // The result is ignored, so these files are not added to
                         // NewFilesNameList.
                         Copy(fileName, Path.Combine(TempDir, Path.GetFileName(fileName)));
                     }
                     HtmlEditorDocument.SourceFilesNameList.AddRange(cssResources);
                 }
                 catch (System.Exception ex)
                 {
                     ExMgr.Alert(ex);
                 }

                 // Script removal and tbody stripping run after all path rewrites and just before
                 // the page is written.
                 if (DeleteScriptFromHtml)
                 {
                     HtmlEditorDocument.Html = DeleteScript(HtmlEditorDocument.Html);
                 }

                 RemoveTags();
                 StreamWriter writer = new StreamWriter(Path.Combine(TempDir, ToFileName), false, System.Text.Encoding.GetEncoding(HtmlEditorDocument.Charset));
                 writer.Write(HtmlEditorDocument.Html);
                 writer.Close();
                 try
                 {
                     // The old target is removed recursively; if that fails the error is reported
                     // and the move is still attempted.
                     Directory.Delete(ToDirName, true);
                 }
                 catch (System.Exception ex)
                 {
                     ExMgr.Alert(ex);
                 }
                 // Directory.Move throws if ToDirName still exists; the outer catch then reports
                 // it and the files stay in TempDir.
                 Directory.Move(TempDir, ToDirName);
             }
             catch(System.Exception ex)
             {
                 ExMgr.Alert(ex);
             }
        }

        /// <summary>
        /// Any source containing "http" anywhere is downloaded; a local file is copied only when it
        /// exists and the target does not, so an earlier copy with the same file name is kept. The
        /// target path is returned even when nothing was copied, and null only when an exception is
        /// caught.
        /// </summary>
        public string Copy(string sourceFileName, string newFileName)
        {
            try
            {
                // if file is on the web, download it
                if (sourceFileName.IndexOf("http") >= 0)
                {
                    return Download(sourceFileName, newFileName);
                }
                if (File.Exists(sourceFileName) && !File.Exists(newFileName))
                {
                    File.Copy(sourceFileName, newFileName);
                }
                return newFileName;
            }
            catch (System.Exception ex)
            {
                ExMgr.Alert(ex);
                return null;
            }
        }

        /// <summary>
        /// Download file or binary to dir of message
        /// </summary>
        public string Download(string sourceFileName, string newFileName)
        {
            // The target is created before the download starts, so on failure the created file is
            // closed and left on disk and null is returned; DownloadData holds the whole resource
            // in memory before it is written.
            FileStream newFile = File.Create(newFileName);
            try
            {
                WebClient wClient = new WebClient();
                byte[] buffer = wClient.DownloadData(sourceFileName);
                newFile.Write(buffer, 0, buffer.Length);
                newFile.Close();
            }
            catch (System.Exception ex)
            {
                newFile.Close();
                ExMgr.Alert(ex);
                return null;
            }

            return newFileName;
        }

        public void RemoveTags()
        {
            // Only the exact upper-case and lower-case forms of the tag are removed.
            HtmlEditorDocument.Html = HtmlEditorDocument.Html.Replace("<TBODY>", "").Replace("</TBODY>", "").Replace("<tbody>", "").Replace("</tbody>", "");
        }

        /// <summary>
        /// Upper-case delimiters are processed first, then lower-case ones. Each returned block is
        /// removed with String.Replace, which deletes every identical copy in the text; a null
        /// block is skipped and the loop goes on while Success holds.
        /// </summary>
        public string DeleteScript(string text)
        {
            MyMatch matchScriptFromHTLM  = new MyMatch("<SCRIPT", "</SCRIPT>");
            MyMatch matchScriptFromHTLM2 = new MyMatch("<script", "</script>");
            string upperCaseBlock = matchScriptFromHTLM.Match(text);
            while (matchScriptFromHTLM.Success)
            {
                if (upperCaseBlock != null)
                {
                    text = text.Replace(upperCaseBlock, "");
                }
                upperCaseBlock = matchScriptFromHTLM.NextMatch();
            }
            string lowerCaseBlock = matchScriptFromHTLM2.Match(text);
            while (matchScriptFromHTLM2.Success)
            {
                if (lowerCaseBlock != null)
                {
                    text = text.Replace(lowerCaseBlock, "");
                }
                lowerCaseBlock = matchScriptFromHTLM2.NextMatch();
            }
            return text;
        }

        /// <summary>
        /// For each regex match, builds an absolute path, records it in the given document's
        /// SourceFilesNameList if it is not listed yet, and replaces every occurrence of the
        /// matched text in Html with the bare file name. An error on one match is reported and the
        /// next match is still processed.
        /// </summary>
        public void ReplaceImagesPathInFileAndGetOldPaths(Regex regex, HtmlEditorDocument htmlEditorDocument)
        {
            try
            {
                // get all images from file 
                MatchCollection matchImg = regex.Matches(htmlEditorDocument.Html);

                // Get document directory path from base url
                string documentDirectoryPath = string.Copy(htmlEditorDocument.BaseUrl);
                // A trailing '/' is dropped so joining with "/" below does not double it.
                if (documentDirectoryPath.Length > 0)
                    if (documentDirectoryPath[documentDirectoryPath.Length - 1] == '/')
                        documentDirectoryPath = documentDirectoryPath.Remove(documentDirectoryPath.Length - 1, 1);

                // for each image
                for (int i = 0; i < matchImg.Count; i++)
                {
                    string pathFile;
                    string newPathFile = pathFile = matchImg[i].Value;

                    try
                    {
                        // if relative path we make it absolute
                        if (newPathFile.IndexOf("http") < 0)
                        {
                            if(newPathFile.IndexOf(":") < 0)
                                newPathFile = documentDirectoryPath + "/" + newPathFile;
                            if (newPathFile.IndexOf("file:///") >= 0)
                                newPathFile = newPathFile.Remove(0, 8);
                        }

                        // Add path file to htmlEditorDocument file list
                        int indexOfImg = htmlEditorDocument.SourceFilesNameList.IndexOf(newPathFile);
                        if (indexOfImg < 0)
                        {
                            if (newPathFile.IndexOf("http") >= 0 )
                            {
                                // Remote files are listed only when the builder's own document
                                // allows loading resources; otherwise continue also skips the Html
                                // rewrite, leaving the URL in place.
                                if(!this.HtmlEditorDocument.LoadResources)
                                    continue;
                                htmlEditorDocument.SourceFilesNameList.Add(newPathFile);                                
                            }
                            else if(File.Exists(newPathFile))
                            {
                                htmlEditorDocument.SourceFilesNameList.Add(newPathFile);
                            }
                        }
                        htmlEditorDocument.Html = htmlEditorDocument.Html.Replace(pathFile, Path.GetFileName(newPathFile));
                   }
                    catch (System.Exception ex)
                    {
                        ExMgr.Alert(ex);
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExMgr.Alert(ex);
            }
        }

        /// <summary>
        /// Example: fileName C:\m\a.htm and fileTemp t produce C:\m\t.css holding the block
        /// contents joined by CRLF, and C:\m\t.htm where the first block becomes a link to t.css
        /// and later blocks are removed. Returns the new page path, fileName when there are no
        /// style blocks, or null on error.
        /// </summary>
        static public string GetStyleAndCreateCss(string fileName, string fileTemp)
        {
            try
            {
                string content = TextFile.ReadFromFile(fileName);
                MatchCollection mc = RegexForStyleInHTML.Matches(content);
                StringBuilder sb = new StringBuilder();
                if (mc.Count > 0)
                {
                    string fileTempCSS = Path.GetDirectoryName(fileName) + "\\" + fileTemp + ".css";
                    sb.Append(mc[0].Groups[1].Value);
                    // The link href is relative, which resolves because both new files sit beside
                    // the original page.
                    content = content.Replace(mc[0].Value, string.Format("\r\n<link href=\"{0}.css\" type=\"text/css\" rel=\"stylesheet\">\r\n", fileTemp));
                    for (int i = 1; i < mc.Count; i++)
                    {
                        sb.Append("\r\n");
                        sb.Append(mc[i].Groups[1].Value);
                        content = content.Replace(mc[i].Value, "");
                    }
                    string css = sb.ToString();
                    TextFile.SaveToFile(fileTempCSS, css);
                    string fileTempHTM = string.Format("{0}\\{1}.htm", Path.GetDirectoryName(fileName), fileTemp);
                    TextFile.SaveToFile(fileTempHTM, content);
                    return fileTempHTM;
                }
                return fileName;
            }
            catch (System.Exception ex)
            {
                ExMgr.Alert(ex);
                return null;
            }
        }

        /// <summary>
        /// Looks only before the first "&lt;body" or "&lt;BODY": takes the text after the first '='
        /// following "charset" and any quote right after it, up to '&gt;' or a quote before it,
        /// trimmed and lower-cased.
        /// Example: content="text/html; charset=UTF-8" gives "utf-8". Returns "" when no body tag
        /// or charset is found.
        /// </summary>
        static public string GetCharsetFromHTMLContent(string fileName)
        {
            string sRet = "";
            int pos1 = -1;
            int pos2 = -1;
            StreamReader sr = new StreamReader(fileName);
            string html = sr.ReadToEnd();
            sr.Close();
            int endOfHead = html.IndexOf("<body");
            if (endOfHead == -1) // Convert to Uppercase and try again
                endOfHead = html.IndexOf("<BODY");
            if (endOfHead != -1)
            {
                string head = html.Substring(0, endOfHead);
                // Lower-case "charset" is searched first and "CHARSET" only if it is absent; other
                // casings are not found.
                if ((pos1 = head.IndexOf("charset")) != -1 || (pos1 = head.IndexOf("CHARSET")) != -1)
                {
                    if ((pos1 = head.IndexOf("=", pos1)) != -1)
                    {
                        pos1 = pos1 + 1;
                        pos2 = head.IndexOf(">", pos1);
                        if (pos2 != -1)
                        {
                            if (pos1 < pos2 && (head[pos1] == '"' || head[pos1] == '\''))
                                pos1 = pos1 + 1;
                            int posTemp = 0;
                            // A quote between the value start and '>' ends the value; a double
                            // quote is searched for before a single one.
                            if ((posTemp = head.IndexOf("\"", pos1, pos2 - pos1)) != -1 || (posTemp = head.IndexOf("'", pos1, pos2 - pos1)) != -1)
                                pos2 = posTemp;
                            sRet = head.Substring(pos1, pos2 - pos1).Trim();
                        }
                    }
                }
            }
            return sRet.ToLower();
        }
    }
}
