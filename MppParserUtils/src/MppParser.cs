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
				if (line.StartsWith("##")) {
					if (line == "##DATEN") {
						endOfHeadersFlag = true;
					}
				} else {
					
					if (endOfHeadersFlag == true) {
						skipFirstLine++;	
						if (skipFirstLine > 1) {
							try {
								string[] separator = line.Split('\t');	
								
								mppParsedInfo = new MppParsedInfo();
								mppParsedInfo.Address = int.Parse(separator[0]);
								mppParsedInfo.SubAddress = int.Parse(separator[1]);
								mppParsedInfo.ObjectName = separator[5];
								if (separator.Length < 11)
									mppParsedInfo.Description = separator[5];
								else					
									mppParsedInfo.Description = separator[10] == String.Empty ? separator[5] : separator[10];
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
