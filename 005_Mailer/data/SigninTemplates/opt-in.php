<?php
/*
Template Name: Opt-in form
*/
// Sends the visitor's sign-up on to the tracking service, which hands it to the Mailer.
if ($_SERVER['REQUEST_METHOD'] == 'POST') {
	$context = stream_context_create(array('http' => array('method' => 'POST',
		'header' => 'Content-Type: application/x-www-form-urlencoded', 'content' => http_build_query($_POST))));
	$answer = @file_get_contents('http://localhost:8080/Subscribe', false, $context);
	echo $answer === false ? '<p>The sign-up failed, please try again later.</p>' : '<p>Thank you.</p>';
} else {
?>
<form method="post" action="">
<input type="hidden" name="client_id" value="[client_id]">
<input type="hidden" name="form_id" value="[form_id]">
[additional_hidden_field]<table>
<tr><td>E-mail:</td><td><input type="text" name="email"></td></tr>
[additional_fields][additional_buttons]<tr><td></td><td><input type="submit" value="[buttonValue]"></td></tr>
</table>
</form>
<?php } ?>
