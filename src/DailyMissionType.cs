// Values are the ids of the daily mission records; id 5 counts claimed missions.
public enum DailyMissionType { VERSUS = 0, SURVIVAL = 1, STORYMODE = 2, SPIN_CASINO = 3, VIEW_ADS = 4 }
