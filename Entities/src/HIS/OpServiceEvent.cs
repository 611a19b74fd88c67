/*
 * One service line of an OpAdmission: a MasterService, a decimal quantity that may be fractional,
 * and an integer step with its percent.
 */
namespace Entities.HIS;

    public class OpServiceEvent
    {
        public long Id { get; set; }
        public long OpAdmissionId { get; set; }
        public OpAdmission OpAdmission { get; set; }
        public long MasterServiceId { get; set; }
        public MasterService MasterService { get; set; }
        public decimal Qty { get; set; }
        public int Step { get; set; }
        public int StepPercent { get; set; }

    }
