/*
 * Receives an uploaded file one chunk per request and writes it under the uploadFile folder. The
 * data comes either from a raw octet-stream body or from the first posted multipart file, and the
 * file name is echoed back as plain text.
 */
using System;

public class examples_Upload : DsmsWebProject.common.CommonPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing chunk parameter counts as chunk 0, and a non-numeric value makes int.Parse
        // throw.
        int chunk = Request.Params["chunk"] != null ? int.Parse(Request.Params["chunk"]) : 0;
        string fileName = Request.Params["name"] != null ? Request.Params["name"] : "1.jpg";

        // Chunk 0 creates or truncates the file and later chunks append to it, so chunks must
        // arrive in order; GetFileName keeps only the last path segment, so a name like a/b/c.jpg
        // is stored as c.jpg.
        System.IO.FileStream fs = new System.IO.FileStream(Server.MapPath("~/uploadFile/" + System.IO.Path.GetFileName(fileName)), chunk == 0 ? System.IO.FileMode.Create : System.IO.FileMode.Append);

        byte[] buffer = null;

        if (Request.ContentType == "application/octet-stream" && Request.ContentLength > 0)
        {
            buffer = new byte[Request.InputStream.Length];
            Request.InputStream.Read(buffer, 0, buffer.Length);
        }
        else if (Request.ContentType.Contains("multipart/form-data") && Request.Files.Count > 0 && Request.Files[0].ContentLength > 0)
        {
            buffer = new byte[Request.Files[0].InputStream.Length];
            Request.Files[0].InputStream.Read(buffer, 0, buffer.Length);
        }

        try { fs.Write(buffer, 0, buffer.Length); }
        finally { fs.Close(); }

        Response.ContentType = "text/plain";
        Response.Write(fileName);
    }
}
