// A lottery prize: a skin id or a coin amount, with its grade (1-4).
public class Prize {
	public AwardType type;
	public string content;
	public int grade;
	// Set on both copies of a duplicated grade-4 prize.
	public bool isRepeatPrize;

	public Prize(AwardType type, string content, int grade) {
		this.type = type;
		this.content = content;
		this.grade = grade;
	}
}
