/*
 * Reads a tab-separated text file with the default encoding and returns one MppParsedInfo per
 * usable data row. Lines are ignored until the "##DATEN" marker, and the first non-marker line
 * after it is skipped too.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace MppParserUtils
{
	public static class MppParser
	{
		#region public methods

		public static List<MppParsedInfo> ParseFile(string path)
		{
			StreamReader f = new StreamReader(path, Encoding.Default);
			List<MppParsedInfo> mppList = new List<MppParsedInfo>();
			MppParsedInfo mppParsedInfo;
			string line;
			bool endOfHeadersFlag = false;
			int skipFirstLine = 0;
			
			while ((line = f.ReadLine()) != null)
			{
				// Lines starting with "##" are never parsed as data, even after the marker.
				if (line.StartsWith("##")) {
					if (line == "##DATEN") {
						endOfHeadersFlag = true;
					}
				} else {
					
					if (endOfHeadersFlag == true) {
						skipFirstLine++;	
						if (skipFirstLine > 1) {
							// Rows with fewer than six fields or non-integer first columns throw
							// and are dropped silently.
							try {
								string[] fields = line.Split('\t');	
								
								mppParsedInfo = new MppParsedInfo();
								mppParsedInfo.Address = int.Parse(fields[0]);
								mppParsedInfo.SubAddress = int.Parse(fields[1]);
								mppParsedInfo.ObjectName = fields[5];
								// With fewer than eleven fields, or an empty column 10,
								// Description falls back to the object name.
								if (fields.Length < 11)
									mppParsedInfo.Description = fields[5];
								else					
									mppParsedInfo.Description = fields[10] == String.Empty ? fields[5] : fields[10];
								mppList.Add(mppParsedInfo);
							} catch (Exception) {
								continue;
							}
						}
					}
				}
			}
			f.Close();
			return mppList;
		}
		
		#endregion
	}
}
