/*
 * Wraps text to wrapWidth by measuring the rendered mesh word by word. It then sets the joined
 * lines and records lineCount and wrapHeight before sending updateMeshDisplay. Configured tag
 * strings are swapped for their replacements before measuring and swapped back before display.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class BBTextMeshWordWrap : BBTextMesh {
	public float wrapWidth;
	public float wrapHeight;
	
	public int lineCount = 0;


	public void refreshWrap() {
		setContent(theMesh.text);
	}
	
	// *************************************************

	
	public override void setContent(string content) {
		if(theMesh == null) {
			theMesh = this.GetComponent<TextMesh>();
		}
		
		if(theMesh == null) {
			Debug.Log("MESH IS NULL " + this.gameObject.name);
		}
		
		if(content == null || content.Length < 1) content = "cannot find content.";
		
		adjustFontSize();
		
		List<string>	splitContent = new List<string>();
		splitContent.Add(string.Empty);
		int lineIndex = 0;
		string modified = content;

		string[] tagsToTrim = BBConfigManager.instance.stringArrayForKey("tags to trim");
		string[] tagsToReplace = BBConfigManager.instance.stringArrayForKey("tags to replace");
		
		// The two config lists pair by index. If their lengths differ, no swap happens in either
		// direction.
		if(tagsToTrim.Length == tagsToReplace.Length) {
			for(int i=0;i<tagsToTrim.Length;i++) {
				modified = modified.Replace(tagsToTrim[i], tagsToReplace[i]);
			}
		}
		else {
			Debug.LogError("'tags to trim' does not match 'tags to replace' - check the config!");
		}
		
		string[] words = modified.Split(new char[]{' '});
		
		StringBuilder cumulative = new StringBuilder();
		
		// Each word is added and the whole line is rendered to measure it. A word that doesn't fit
		// starts a new line and is never split, even if it alone is wider than wrapWidth. For
		// example, if "aa bb cc" is too wide, the lines are "aa bb" and "cc".
		for(int i=0; i<words.Length;i++) {
			if(i>0) {
				cumulative.Append(" ");
			}
			cumulative.Append(words[i]);
			theMesh.text = cumulative.ToString();
			
			if(this.meshWidth() <= wrapWidth) {
				splitContent[lineIndex] = theMesh.text;
			}
			else {
				lineIndex++;
				
				cumulative.Remove(0,cumulative.Length);
				cumulative.Append(words[i]);
				splitContent.Add(cumulative.ToString());
			}
		}

		cumulative.Remove(0,cumulative.Length);
		
		for(int i=0; i<splitContent.Count;i++) {
			if(i>0) {
				cumulative.Append("\n");
			}
			cumulative.Append(splitContent[i]);
		}
		
		this.lineCount = splitContent.Count;
		
		if(tagsToTrim.Length == tagsToReplace.Length) {
			for(int i=0; i<tagsToTrim.Length;i++) {
				cumulative = cumulative.Replace(tagsToReplace[i], tagsToTrim[i]);
			}
		}
		
		theMesh.text = cumulative.ToString();
		
		wrapHeight = this.meshHeight();
		
		this.gameObject.SendMessage("updateMeshDisplay", SendMessageOptions.DontRequireReceiver);

	}
}
