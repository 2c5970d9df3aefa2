/*
 * Turns a health ratio into a sentence from config and queues it as layout tags. prefabShouldStart
 * opens an injection list on the shared layout. One display method then adds a paragraph break, a
 * column tag and text tags, and injectTags flushes the list, so a display method must run between
 * those two calls. Player health comes from the character and enemy health from the game
 * controller's current-enemy fields. Text keys are the category plus a band name, such as "player
 * health medium", with an optional line of numbers from a separate template.
 */
using UnityEngine;

    public class BBPlayerHealthDisplay : BBBelreLinPrefab
    {
        public bool showEnemyHealth;
        public bool showNumber;

        /// <summary>
        /// showEnemyHealth picks which side this block shows; one block never shows both.
        /// </summary>
        public override void prefabShouldStart(BBHashTable linkRecord)
        {
            BBMasterLayout.instance.startInjectionList();

            if(showEnemyHealth == true)
            {
                this.displayEnemyHealth();
            }
            else
            {
                this.displayPlayerHealth();
            }

            BBMasterLayout.instance.injectTags();
        }

        public void displayPlayerHealth()
        {
            int maxHealth = BBGameController.instance.character.maxLife();
            int playerHealth = BBGameController.instance.character.life();

            // Both values are cast to float so the division keeps its fraction: 30 of 40 gives
            // 0.75 rather than the integer result 0.
            float healthPercentage = ((float)playerHealth)/((float)maxHealth);

            string category = "player health ";
            string type = "full";

            // The checks run from the lowest band to the highest, and each passing check
            // overwrites type, so the highest threshold met wins. For 0.75 it goes low, medium,
            // high and ends as "high". For 0.5 it ends as "medium", and for 0.995 it ends as
            // "full".
            if(healthPercentage < 0.25f)
            {
                type = "very low";
            }

            if(healthPercentage >= 0.25f)
            {
                type = "low";
            }

            if(healthPercentage >= 0.45f)
            {
                type = "medium";
            }

            if(healthPercentage >= 0.64f)
            {
                type = "high";
            }

            if(healthPercentage >= 0.85f)
            {
                type = "very high";
            }

            if(healthPercentage >= 0.99f)
            {
                type = "full";
            }

            // This check comes last, so zero or negative health replaces whatever band was chosen.
            if(playerHealth <= 0)
            {
                type = "zero";
            }

            BBMasterLayout.instance.addInjectionTag("parabreak",string.Empty);
            BBMasterLayout.instance.addInjectionTag("leftTwoThirds",string.Empty);

            string content = BBConfigManager.instance.stringForKey(category + type);
            BBMasterLayout.instance.addInjectionTag("text",content);


            if(BBConfigManager.instance.boolForKey("player health shows number") == true)
            {

                string numberContent = BBConfigManager.instance.stringForKey("player health number");
                // The template placeholders are filled in: "<health>/<maxhealth>" with 30 and 40
                // becomes "30/40".
                numberContent = numberContent.Replace("<health>",playerHealth.ToString()).Replace("<maxhealth>",maxHealth.ToString());

                // This is a second text tag, prefixed with a newline so it sits on its own line
                // under the band sentence.
                BBMasterLayout.instance.addInjectionTag("text","\n"+numberContent);
            }

        }

        /// <summary>
        /// Uses the same bands and thresholds as the player version, but places the text in the
        /// right column and replaces &lt;name&gt; in the sentence with the current enemy's name.
        /// </summary>
        public void displayEnemyHealth()
        {
            int maxHealth = BBGameController.instance.currentEnemyMaxHealth;
            int enemyHealth = BBGameController.instance.currentEnemyHealth;

            float healthPercentage = ((float)enemyHealth)/((float)maxHealth);

            string category = "enemy health ";
            string type = "full";

            if(healthPercentage < 0.25f)
            {
                type = "very low";
            }

            if(healthPercentage >= 0.25f)
            {
                type = "low";
            }

            if(healthPercentage >= 0.45f)
            {
                type = "medium";
            }

            if(healthPercentage >= 0.64f)
            {
                type = "high";
            }

            if(healthPercentage >= 0.85f)
            {
                type = "very high";
            }

            if(healthPercentage >= 0.99f)
            {
                type = "full";
            }

            if(enemyHealth <= 0)
            {
                type = "zero";
            }

            BBMasterLayout.instance.addInjectionTag("parabreak",string.Empty);
            BBMasterLayout.instance.addInjectionTag("rightTwoThirds",string.Empty);

            string enemyName = BBGameController.instance.currentEnemyName;

            string content = BBConfigManager.instance.stringForKey(category + type);

            content = content.Replace("<name>",enemyName);

            BBMasterLayout.instance.addInjectionTag("text",content);

            if(BBConfigManager.instance.boolForKey("enemy health shows number") == true)
            {

                // content is reused here to hold the number template.
                content = BBConfigManager.instance.stringForKey("enemy health number");
                content = content.Replace("<health>",enemyHealth.ToString()).Replace("<maxhealth>",maxHealth.ToString());

                BBMasterLayout.instance.addInjectionTag("text","\n"+content);
            }
        }

    }
