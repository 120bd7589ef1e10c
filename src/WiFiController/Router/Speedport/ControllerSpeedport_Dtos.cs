/*
 * Shapes for Speedport router variable records, each holding a type, id and value: as text, as any
 * object, or text plus a list of sub-records.
 */
using System.Collections.Generic;

namespace WiFiController.Router.Speedport
{
    public class ControllerSpeedport_Dtos
    {
    }

    public class SpeedportResponse
    {
        public string vartype { get; set; }
        public string varid { get; set; }
        public string varvalue { get; set; }
    }

    public class SpeedportResponseObject
    {
        public string vartype { get; set; }
        public string varid { get; set; }
        public object varvalue { get; set; }
    }

    public class SpeedportResponseWithCompounds : SpeedportResponse
    {
        /// <summary>
        /// Each sub-record is the plain string-valued type, which has no compounds list of its own.
        /// </summary>
        public List<SpeedportResponse> compounds { get; set; }
    }
}
