/// <summary>
/// The classic round is rated as the audition round is: by the drum's offset from the check line
/// and the round's ball count, with the run of Perfects adding to the mark.
/// </summary>
public class TranditionalResult : AuditionResult
{
}
