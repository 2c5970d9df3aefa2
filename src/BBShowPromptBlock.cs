/*
 * Picks one random player prompt from config and injects it as a paragraph. It reads the keys
 * "player prompt a" through "player prompt o" and keeps each value that is not null, so the pool
 * holds at most fifteen prompts. The chosen text has <name> replaced by the character's trimmed
 * name and is queued between two paragraph breaks.
 */
using UnityEngine;
using System.Collections.Generic;

    public class BBShowPromptBlock : BBBelreLinPrefab
    {
        public override void prefabShouldStart(BBHashTable linkRecord)
        {
            BBMasterLayout.instance.startInjectionList();

            List<string> prompts = new List<string>();

            // Each key is read twice, once for the test and once for the add. Only null is
            // skipped, so an empty string stays in the pool.
            if(prompt("a") != null)
            {
                prompts.Add(prompt("a"));
            }

            if(prompt("b") != null)
            {
                prompts.Add(prompt("b"));
            }

            if(prompt("c") != null)
            {
                prompts.Add(prompt("c"));
            }

            if(prompt("d") != null)
            {
                prompts.Add(prompt("d"));
            }

            if(prompt("e") != null)
            {
                prompts.Add(prompt("e"));
            }

            if(prompt("f") != null)
            {
                prompts.Add(prompt("f"));
            }

            if(prompt("g") != null)
            {
                prompts.Add(prompt("g"));
            }

            if(prompt("h") != null)
            {
                prompts.Add(prompt("h"));
            }

            if(prompt("i") != null)
            {
                prompts.Add(prompt("i"));
            }

            if(prompt("j") != null)
            {
                prompts.Add(prompt("j"));
            }

            if(prompt("k") != null)
            {
                prompts.Add(prompt("k"));
            }

            if(prompt("l") != null)
            {
                prompts.Add(prompt("l"));
            }

            if(prompt("m") != null)
            {
                prompts.Add(prompt("m"));
            }

            if(prompt("n") != null)
            {
                prompts.Add(prompt("n"));
            }

            if(prompt("o") != null)
            {
                prompts.Add(prompt("o"));
            }

            // The int overload of Random.Range excludes its maximum, so the index runs from 0 to
            // Count-1; with 3 prompts it is 0, 1 or 2.
            string content = prompts[Random.Range(0,prompts.Count)];

            content = content.Replace("<name>",BBGameController.instance.character.trimmedName());

            BBMasterLayout.instance.addInjectionTag("parabreak",string.Empty);
            BBMasterLayout.instance.addInjectionTag("text",content);
            BBMasterLayout.instance.addInjectionTag("parabreak",string.Empty);

            BBMasterLayout.instance.injectTags();
        }

        /// <summary>
        /// The letter is appended to the key prefix: "c" reads "player prompt c".
        /// </summary>
        public string prompt(string promptLetter)
        {
            return BBConfigManager.instance.stringForKey("player prompt "+promptLetter);
        }
    }
