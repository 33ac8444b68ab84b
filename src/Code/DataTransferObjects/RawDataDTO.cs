using System;
using System.Collections.Generic;

namespace DTO
{
    //store the records of one raw price file, oldest first
    public class RawDataDTO
    {
        public string ID { get; set; }
        /// <summary>
        /// Created empty so loaders can Add without a null check.
        /// </summary>
        public List<RawRecordDTO> RawRecords { get; set; } = new List<RawRecordDTO>();
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }
}
