/*
 * Gives DLevel a concrete type that is built either empty or with all ten inherited level fields
 * set in one call.
 */
using System.Xml.Serialization;
using UnitySheetsDataTypes;
namespace UnitySheetsDataTypes
{
    public class Level : DLevel
    {

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances.
        /// </summary>
        public Level() { }
        /// <summary>
        /// The arrays are stored as given, not copied, and nulls are not checked.
        /// </summary>
        public Level(string displayName, string prefabName, string playlist, string consoleFlag, string[] showFlags, int parTotalDeaths, int[] deathRatingTiers, string voiceoverSoundId, DLevel.eVoType voType, string cutsceneId)
        {
            this.displayName = displayName;
            this.prefabName = prefabName;
            this.playlist = playlist;
            this.consoleFlag = consoleFlag;
            this.showFlags = showFlags;
            this.parTotalDeaths = parTotalDeaths;
            this.deathRatingTiers = deathRatingTiers;
            this.voiceoverSoundId = voiceoverSoundId;
            this.voType = voType;
            this.cutsceneId = cutsceneId;

        }

    }

}
