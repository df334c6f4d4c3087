/*
 * Decides whether a file is a loadable bilingual XML document that still has work in it. It loads
 * the file, finds the file element and its body, and returns true when at least one segment
 * definition lacks both a locked and a conf attribute. Segments are looked for both inside groups
 * and in trans-units placed directly in the body.
 */
using System.Xml;

namespace PelbeFen
{
    internal class FileHelper
    {
        /// <summary>
        /// Returns false instead of throwing when the file can't be parsed as XML; the namespace
        /// manager binds the two prefixes used by every XPath query below.
        /// </summary>
        public bool IsValidSdlXliffFile(string fileName)
        {
            XmlDocument sdlDoc = new XmlDocument();
            try
            {
                sdlDoc.Load(fileName);
            }
            catch
            {
                return false;
            }
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(sdlDoc.NameTable);
            nsmgr.AddNamespace("sdl", @"http://sdl.com/FileTypes/SdlXliff/1.0");
            nsmgr.AddNamespace("x", @"urn:oasis:names:tc:xliff:document:1.2");
           
           
            //validating that this is a proper sdlxliff document
            XmlElement xliffRoot = sdlDoc.DocumentElement;
            XmlNode fileNode = xliffRoot.SelectSingleNode("x:file", nsmgr);
            if (fileNode == null) return false;
            // The body is taken by position as the second child of the file element, after the
            // header; whitespace text nodes are not kept because PreserveWhitespace is left false.
            XmlNode bodyNode = fileNode.ChildNodes[1];


            bool bHasTranslatableSegs = false;

            XmlNodeList listGroup = bodyNode.SelectNodes("x:group", nsmgr);
            foreach (XmlNode group in listGroup)
            {
                // Groups without any seg-defs are skipped.
                if (group.SelectSingleNode("x:trans-unit/sdl:seg-defs", nsmgr)==null) continue;
                // Once a translatable segment has been found, the group scan ends at the start of
                // the next group.
                if (bHasTranslatableSegs == true) break;

                // The segments of every trans-unit in the group, not only of the first one.
                XmlNodeList listSeg = group.SelectNodes("x:trans-unit/sdl:seg-defs/sdl:seg", nsmgr);

                if (listSeg==null) return false;

                foreach (XmlNode seg in listSeg)
                {
                    // A segment counts as translatable only when it has neither a locked nor a
                    // conf attribute, whatever their values would be.
                    if (seg.Attributes["locked"]==null&& 
                        seg.Attributes["conf"] == null)
                    {
                        bHasTranslatableSegs = true;
                    }
                }

            }


            // Trans-units directly under the body are scanned as well, so a file without groups
            // can still return true.
            XmlNodeList children = bodyNode.SelectNodes("x:trans-unit", nsmgr);
            foreach (XmlNode item in children)
            {
                XmlNode segDefs = item.SelectSingleNode("sdl:seg-defs", nsmgr);//first transunit sdl child
                if (segDefs == null) continue;

                XmlNodeList listSeg = segDefs.SelectNodes("sdl:seg", nsmgr);

                if (listSeg == null) return false;

                foreach (XmlNode seg in listSeg)
                {
                    if (seg.Attributes["locked"] == null &&
                        seg.Attributes["conf"] == null)
                    {
                        bHasTranslatableSegs = true;
                    }
                }
            }
            
            return bHasTranslatableSegs;

        }
    }
}
