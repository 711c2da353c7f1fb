/*
 * Serves one department's images through three actions chosen by the fnc parameter: get lists
 * them, add stores an uploaded image that may arrive in chunks, and del removes one. Each file
 * lives under /uploadFile/dept/{deptNo}/ and has a matching deptImgInfo row. That row is written
 * on the first chunk and removed before the file is deleted.
 */
using System;
using System.Web;

using DsmsWebProject.common;

namespace DsmsWebProject.manage.dept
{
    public class deptUploadFileHandler : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            string deptNo = (context.Request["deptNo"] != null) ? context.Request["deptNo"] : "";
            string fnc = (context.Request["fnc"] != null) ? context.Request["fnc"] : "";
            // deptNo must be one or more digits and fnc must be non-empty; an fnc other than get,
            // add or del passes this check but matches no case and gets an empty response.
            if (fnc == "" || deptNo=="" || !System.Text.RegularExpressions.Regex.IsMatch(deptNo, "^[0-9]+$"))
            {
                context.Response.ContentType = "text/plain";
                context.Response.Write("发送的请求不合法!");
                return;
            }
            DbHelper dh = new DbHelper();
            string strSql = "";
            switch (fnc)
            {
                case "get":
                    // Prefixing 0 keeps deptNo a numeric literal, e.g. 12 becomes 012.
                    strSql = "select imgName,imgUrl from deptImgInfo where deptNo=0" + deptNo + " order by imgNo";
                    System.Data.DataTable dtb = dh.getDataTable(strSql); strSql = "";
                    for (int i = 0; i < dtb.Rows.Count; i++)
                    {
                        // Appends "@name|url" for each row in imgNo order; e.g. two rows give
                        // "@a|u1@b|u2", and dropping the first character below leaves "a|u1@b|u2".
                        // No rows leave an empty response.
                        strSql = strSql + "@" + dtb.Rows[i][0].ToString() + "|" + dtb.Rows[i][1].ToString();
                    }
                    if (strSql.Length > 1) strSql = strSql.Substring(1);
                    context.Response.ContentType = "text/plain";
                    context.Response.Write(strSql);
                    break;
                case "add":
                    // A non-numeric chunk value makes int.Parse throw.
                    int chunk = (context.Request.Params["chunk"] != null) ? int.Parse(context.Request.Params["chunk"]) : 0;
                    string name = (context.Request.Params["name"] != null) ? context.Request.Params["name"] : "1.jpg";
                    // Chunk 0 names a new image; later chunks send the name that chunk 0 answered.
                    name = chunk == 0 ? DateTime.Now.ToString("yyyyMMddHHmmssffff")+".jpg" : System.IO.Path.GetFileName(name);
                    // CreateDirectory does nothing when the folder already exists.
                    System.IO.Directory.CreateDirectory(context.Server.MapPath("~/uploadFile/dept/" + deptNo));
                    var path = context.Server.MapPath("~/uploadFile/dept/" + deptNo + "/" + name);
                    if (chunk == 0) System.IO.File.Delete(path);
                    // Chunk 0 creates or truncates the file and later chunks append to it, so the
                    // chunks have to arrive in order.
                    var fs = new System.IO.FileStream(path, chunk == 0 ? System.IO.FileMode.Create : System.IO.FileMode.Append);
                    byte[] fileData = null;

                    // The bytes come either from a raw octet-stream body or from the first posted
                    // file; when neither matches, fileData stays null, Write throws, and the
                    // finally block still closes the stream.
                    if (context.Request.ContentType == "application/octet-stream" && context.Request.ContentLength > 0) // HTML5 Blob Uploader
                    {
                        fileData = new byte[context.Request.InputStream.Length];
                        context.Request.InputStream.Read(fileData, 0, fileData.Length);
                    }
                    else if (context.Request.ContentType.Contains("multipart/form-data") && context.Request.Files.Count > 0 && context.Request.Files[0].ContentLength > 0) // Flash/Silverlight/BrowserPlus Uploader
                    {
                        fileData = new byte[context.Request.Files[0].InputStream.Length];
                        context.Request.Files[0].InputStream.Read(fileData, 0, fileData.Length);
                    }
                    try { fs.Write(fileData, 0, fileData.Length); }
                    finally { fs.Close(); }
                    // Only chunk 0 inserts a row, so an image gets one row however many chunks it
                    // takes.
                    if (chunk == 0) dh.executeSQL("insert into deptImgInfo(deptno,imgName,imgurl)values('" + deptNo + "',"+
                        "'"+name+"','/uploadFile/dept/" + deptNo + "/" + name + "')");
                    context.Response.ContentType = "text/plain";
                    // Answers in the same name|url form that get uses for each image.
                    context.Response.Write(name+"|/uploadFile/dept/" + deptNo + "/" + name);
                    break;

                case "del":
                    string imgUrl = (context.Request["imgUrl"] != null) ? context.Request["imgUrl"] : "";
                    strSql = "delete deptImgInfo where deptNo=0" + deptNo + " and imgUrl='" + imgUrl.Replace("'", "''") + "'";
                    if (dh.executeSQL(strSql) > 0)
                    {
                        // The file is deleted only when a row matched, using the request's imgUrl
                        // mapped to a server path.
                        System.IO.File.Delete(context.Server.MapPath(imgUrl));
                        strSql = "ok";
                    }
                    else
                    {
                        strSql = "nok";
                    }
                    context.Response.ContentType = "text/plain";
                    context.Response.Write(strSql);
                    break;
            }

        }

        /// <summary>
        /// Returning false makes ASP.NET create a new handler instance for each request.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
