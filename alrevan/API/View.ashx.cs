/*
 * Records and reports view counts for a job or a post, answering as JavaScript. "Type" equal to
 * "Job" selects jobs by "JobID"; any other value selects posts by "PostID". The click is counted
 * unless "Click" is "0", and the count is returned unless "Out" is "0". It is returned as JSON
 * when "Ajax" is "1", otherwise as a document.write statement.
 */
using System;
using System.Web;
using alrevan.BLL;
using alrevan.Common;

namespace alrevan.API
{
    public class View : BaseHandler
    {
        public override void Process()
        {
            var setting = new Setting();
            setting.Get();

            var request = this.Request;
            var response = this.Response;
            response.Clear();
            response.Cache.SetCacheability(HttpCacheability.NoCache);
            response.Cache.SetNoStore();
            response.ContentType = "application/x-javascript";

            // A missing parameter is null, which is not equal to "0", so both flags default to
            // true.
            var incClick = request["Click"] != "0";
            var outValue = request["Out"] != "0";

            var viewCount = 0;

            if (request["Type"] == "Job")
            {
                var job = new alrevan.BLL.Job();

                // The ID must be present and a valid integer; otherwise int.Parse throws before
                // anything is counted.
                var id = int.Parse(request["JobID"]);
                if (incClick) job.IncViewCount(id, request, response);
                // The count is read after the increment, so it includes the view just recorded.
                if (outValue) viewCount = job.GetViewCount(id);
            }
            else
            {
                var post = new Post();

                var id = int.Parse(request["PostID"]);
                if (incClick) post.IncViewCount(id, request, response);
                if (outValue) viewCount = post.GetViewCount(id);
            }

            if (outValue)
            {
                if (request["Ajax"] == "1")
                {
                    WriteJSON(viewCount);
                }
                else
                {
                    // For example, a count of 42 produces document.write(42); which the including
                    // page runs inline.
                    response.Write("document.write(" + viewCount + ");");
                }
            }

            response.End();
        }
    }
}
