using System;

/// <summary>
/// Result of a platform call, handed to every callback: the error domain, the code (0 is success),
/// the detail code and the message.
/// </summary>
public class RENRELIAResult {
	private string domain;
	private int code;
	private int detailCode;
	private string message;

	public RENRELIAResult(string domain, int code, int detailCode, string message) {
		this.domain = domain;
		this.code = code;
		this.detailCode = detailCode;
		this.message = message;
	}

	public string GetDomain() {
		return domain;
	}

	public int GetCode() {
		return code;
	}

	public int GetDetailCode() {
		return detailCode;
	}

	public string GetMessage() {
		return message;
	}

	public bool IsSuccess() {
		return code == 0;
	}

	public override string ToString() {
		return string.Format("RENRELIAResult(domain={0}, code={1}, detailCode={2}, message={3})", domain, code, detailCode, message);
	}
}
